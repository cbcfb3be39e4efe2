/*
 * Runs a rotating wheel of soldier portraits: the children sit on a circle of radius 430, the
 * parent rotates while the player drags in the top-left screen region, and after release the
 * parent lerps to the resting angle of the selected slot, which is then enlarged and its name and
 * level shown. CurChildNum is shared with moveItemControll, which reads beginTouch and the
 * parent's angle to pick the slot in front. removeCurChild and goToNewRound rebuild the slot order
 * and re-center on a given soldier ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class moveControll : MonoBehaviour {
    public static moveControll instant;
    public List<Transform> childlist = new List<Transform>();
    public List<GameObject> SoldiersList;
    /// <summary>
    /// Screen corner of the drag region: a press counts only left of x and above y. Scaled from a
    /// 1024x768 reference, e.g. on 2048x1536 it becomes (640, 936).
    /// </summary>
    public Vector2 Head_TouchVector;
    public UILabel label_name;
    public UILabel label_level;
    public bool beginTouch;
    /// <summary>
    /// Index into curChildList of the selected slot; written here and by moveItemControll.
    /// </summary>
    public int CurChildNum;

    private Vector3 curPs = new Vector3(0.72f,0.72f,1);
	private Vector3 bigPs = new Vector3(1f,1f,1);

    private List<Vector3> childposition = new List<Vector3>();
    private List<Transform> curChildList = new List<Transform>();
    /// <summary>
    /// Resting parent rotation per slot index, the target used by springToCenter.
    /// </summary>
    private List<Vector3> parentAnglerList = new List<Vector3>();
    /// <summary>
    /// Lerp rate for springToCenter, set by startSpringCenter to 8 after a drag and 16 for a
    /// selection.
    /// </summary>
    private float parentMoveSpeed = 1.0f;
    /// <summary>
    /// Divisor turning pointer travel in pixels into degrees: 12 pixels of drag turns the wheel 10
    /// degrees.
    /// </summary>
    private float chooseMoveSpeed = 1.2f;
    private Vector2 firstTouchPs;
    private Vector2 curTouchPs;
    private Vector2 exTouchPs;
    private float curEulerAnglesZ = 0;
    private float exdistance;
    private float radius = 430;
    private GameManager manager;
    /// <summary>
    /// Angular spacing in degrees between neighboring slots.
    /// </summary>
    private float headAngle = 34;
    private bool haveChildbig;
    bool springToCenterFlg;
    private void Awake() {
        instant = this;
    }
    // Use this for initialization
    void Start () {
        // The children are placed here first, so the positions captured in the loop below are the
        // computed ones.
        initChildPosition();
        curChildList.Clear();
        curChildList.AddRange(childlist);
        beginTouch = false;
        CurChildNum = 2;
        Head_TouchVector = new Vector2(320.0f * ((Screen.width) / 1024.0f),Screen.height - 300.0f * ((Screen.height) / 768.0f));

        manager = GameObject.Find("Manager").GetComponent<GameManager>();

        SoldiersList = manager.SoldiersQueue.QueueList;

        for (int i = 0; i < SoldiersList.Count; i++) {
            Debug.Log(SoldiersList[i].GetComponent<Soldiers>().ID);
        }

        // j hands out slots to ordinary soldiers; slots 1 and 2 are reserved for large IDs.
        int j = 0;
        for (int i = 0; i < curChildList.Count; i++) {
            UIEventListener lis = UIEventListener.Get(curChildList[i].gameObject);
            lis.parameter = i;
            lis.onClick = ChildOnClick;
            childposition.Add(curChildList[i].localPosition);

            //更换头像
            int index = i;
            
            // SoldiersList needs at least as many entries as curChildList. IDs of six digits or
            // more go to slot 1 with the last two digits dropped, five-digit IDs to slot 2 with
            // the last digit dropped, e.g. 123456 gives slot 1 and sprite "1234_l", 12345 gives
            // slot 2 and "1234_l".
            int ids = SoldiersList[i].GetComponent<Soldiers>().ID;

            if (ids >= 100000 ) {
                ids /= 100;
                index = 1;
            } else if(ids >= 10000 && ids < 100000){
                ids /= 10;
                index = 2;
            } else {
                // Ordinary IDs fill slots in the order 0, 3, 4, 5, skipping the reserved 1 and 2.
                if (j == 1) {
                    j = 3;
                }
                index = j;
                j ++;
            }
            // The portrait and the ID label go to the slot chosen by index, not to child i.
            UISprite[] sps = curChildList[index].GetComponentsInChildren<UISprite>();
            foreach (var sp in sps) {
                if (sp.name == "icon") {
                    if (index == 1) {
                        sp.spriteName = ids.ToString() + "_l";
                    } else if (index == 2) {
                        sp.spriteName = ids.ToString() + "_l";
                    } else {
                        sp.spriteName = ids.ToString();
                    }
                    
                }
            }

            UILabel lb = curChildList[index].GetComponentInChildren<UILabel>();
            // The label keeps the full ID; setChildToBig, removeCurChild and goToNewRound parse it
            // back to identify the soldier in each slot.
            lb.text = SoldiersList[i].GetComponent<Soldiers>().ID.ToString();
            curChildList[i].name = i.ToString();
        }
        // Slot 2 is selected at start and the wheel turns to it at the fast rate.
        CurChildNum = 2;
        startSpringCenter(1);
        
    }

    /// <summary>
    /// Builds the circular layout for six slots, so childlist needs at least six entries. Slots 0
    /// and 1 both use 17 degrees, slot i above 1 uses 17+34*(i-1); y is sin(angle)*430 and x the
    /// matching positive root. Slot 0 sits above the axis, 1 to 3 below on the right, 4 and 5 below
    /// on the left, e.g. slot 2 at 51 degrees lands at about (271, -334).
    /// </summary>
    private void initChildPosition(){    
        childposition.Clear();
        parentAnglerList.Clear();
        for (int i = 0; i < 6; i++) {
            float angle = 17 + headAngle * i;
            if (i > 0) {
                angle = 17 + headAngle * (i - 1);
            }
            // Degrees to radians (pi/180).
            float pi = 0.017453292f * angle;
            float d = Mathf.Sin(pi) * radius;
            float x = Mathf.Sqrt(Mathf.Pow(radius, 2) - Mathf.Pow(d,2));
            Vector3 ps = new Vector3(x, d, 0);

            if (i > 0 && i < 4) {
                ps = new Vector3(x, -d, 0);
            } else if(i > 3){
                ps = new Vector3(-x, -d, 0);
            }

            childposition.Add(ps);
            childlist[i].localPosition = ps;
            moveItemControll item = childlist[i].GetComponent<moveItemControll>();
            // Reference angle is 34 degrees per slot minus 17, e.g. slot 2 gives 51;
            // moveItemControll compares the parent's rotation against it to decide which slot is
            // in front.
            item.setMyAngle = -17 + headAngle * i;
            item.setSlotNum = i;

            // Resting rotation for slot i is headAngle*i degrees (slot 2 -> 68), the layout step.
            Vector3 angles = new Vector3(0,0, headAngle * i);
            parentAnglerList.Add(angles);
        }

    }
	
	// Update is called once per frame
	void Update () {
        // While the UI is in its out state nothing moves; dragging also stops once the game is won
        // or paused, but a spring already started still finishes.
        if (GameUIController.instant.curOutFlg == true) {
            return;
        }

        if (GameManager.Instance.IsWin() == false && Controller.Global_Pause == false) {
            DragParent();
        }
        springToCenter();
        
	}

    private void DragParent() {
        // The parent's current rotation becomes the base that move adds to.
        if (Input.GetMouseButtonDown(0) && beginTouch == false) {
            firstTouchPs = Input.mousePosition;
            if (firstTouchPs.x < Head_TouchVector.x && firstTouchPs.y > Head_TouchVector.y) {
                beginTouch = true;
                exTouchPs = firstTouchPs;
                exdistance = 0;
                curEulerAnglesZ = this.transform.localEulerAngles.z;
            }
            

        }

        // On release the wheel springs at the slower rate to whatever CurChildNum moveItemControll
        // picked during the drag.
        if (beginTouch == true && Input.GetMouseButtonUp(0)) {
            beginTouch = false;
            curTouchPs = Input.mousePosition;
            
            float distance = Vector2.Distance(firstTouchPs, curTouchPs);

            startSpringCenter(0);
            
        }

        if (beginTouch == true) {
            move();
            
        }
    }

    /// <summary>
    /// num 0 gives the slower rate used after a drag, any other value the faster rate used for
    /// selections.
    /// </summary>
    private void startSpringCenter(int num){
        if (num == 0) {
            parentMoveSpeed = 8f;
        } else {
            parentMoveSpeed = 16f;
        }
        springToCenterFlg = true;
    }

    void move(){
        curTouchPs = Input.mousePosition;
        // Ignores pointer movement under 0.1 pixel.
        if (Vector2.Distance(exTouchPs, curTouchPs) < 0.1f) {
            return;
        }
        exTouchPs = curTouchPs;

        // firstTouchPs moves to the latest point at the end of each call and exdistance stays 0,
        // so distance is the travel since the previous processed frame. The dominant axis picks
        // the sign: dragging up or right adds, down or left subtracts.
        float distance = Vector2.Distance(firstTouchPs, curTouchPs);
        float disx = curTouchPs.x - firstTouchPs.x;
        float disz = firstTouchPs.y - curTouchPs.y;

        float dx = (disx < 0) ? -disx : disx;
        float dy = (disz < 0) ? -disz : disz;

        if(distance == 0 && distance - exdistance == 0)
            return;

        if (dy >= dx) {
            if (disz < 0) {
                curEulerAnglesZ += (distance - exdistance) / chooseMoveSpeed;
                if (curEulerAnglesZ > 360) {
                    curEulerAnglesZ = curEulerAnglesZ - 360;
                }
            } else {
                curEulerAnglesZ -= (distance - exdistance) / chooseMoveSpeed;
                if (curEulerAnglesZ > 360) {
                    curEulerAnglesZ = curEulerAnglesZ - 360;
                }
            }
            
        } else {
            if (disx > 0) {
                if (curEulerAnglesZ > 360) {
                    curEulerAnglesZ = 0;
                }
                curEulerAnglesZ += (distance - exdistance) / chooseMoveSpeed;
                
                if (curEulerAnglesZ > 360) {
                    curEulerAnglesZ = curEulerAnglesZ - 360;
                }
            } else {
                curEulerAnglesZ -= (distance - exdistance) / chooseMoveSpeed;

            }
        }

        // Clamp grows 37 degrees per remaining slot: with six slots zmax is 185, so values between
        // 235 and 310 snap to 235 and values above 310 to 310; negative values from turning back
        // past 0 pass through.
        float zmax = (curChildList.Count - 1) * 37;
        if (curEulerAnglesZ < 310 && curEulerAnglesZ > zmax + 50) {
            curEulerAnglesZ = zmax + 50;
        } else if(curEulerAnglesZ > 310){
            curEulerAnglesZ = 310;
        }

        this.transform.localEulerAngles = new Vector3(0, 0, curEulerAnglesZ);
        firstTouchPs = exTouchPs;
    }

    void springToCenter(){
        if (springToCenterFlg == true) {
            Vector3 EulerAngles = parentAnglerList[CurChildNum];
            // A target of 0 becomes 360 when the parent sits above 290 degrees, so the lerp climbs
            // from e.g. 350 to 360 instead of sweeping back through 180.
            if (EulerAngles.z == 0) {
                if (this.transform.localEulerAngles.z > 290) {
                    EulerAngles = new Vector3(0, 0, 360);
                }
            }
            this.transform.localEulerAngles = Vector3.Lerp(this.transform.localEulerAngles, EulerAngles, Time.deltaTime * parentMoveSpeed);
            
            // Within 1.5 degrees the rotation snaps to the stored target, the spring stops and the
            // slot is enlarged with its details shown.
            if (Vector3.Distance(this.transform.localEulerAngles, EulerAngles) <= 1.5f) {
                this.transform.localEulerAngles = parentAnglerList[CurChildNum];
                springToCenterFlg = false;
                setChildToBig(CurChildNum);
            }
        }
    }

    /// <summary>
    /// All items shrink first; the clicked item's slot becomes the selection and is enlarged only
    /// when the spring finishes.
    /// </summary>
    private void ChildOnClick(GameObject go){
        for (int i = 0; i < curChildList.Count; i++) {
            moveItemControll item = curChildList[i].GetComponent<moveItemControll>();
            item.setScale(false);
        }
        moveItemControll li = go.GetComponent<moveItemControll>();
        CurChildNum = li.setSlotNum;
        startSpringCenter(1);

        Debug.Log("choose Soldier Number : "+go.name);
    }

    /// <summary>
    /// Hides the selected item, shifts the rest down to fill the gap with positions, slot numbers
    /// and reference angles recomputed, and selects the item whose label matches NexID. If no label
    /// matches, CurChildNum is left unchanged.
    /// </summary>
    public void removeCurChild(int NexID){
        moveItemControll item = curChildList[CurChildNum].GetComponent<moveItemControll>();
        item.setMyDie = true;
        curChildList.RemoveAt(CurChildNum);

        for (int i = 0; i < curChildList.Count; i++) {
            moveItemControll q_item = curChildList[i].GetComponent<moveItemControll>();
            q_item.setSlotNum = i;
            curChildList[i].localPosition = childposition[i];
        }

        for (int i = 0; i < curChildList.Count; i++) {
            UILabel lb = curChildList[i].GetComponentInChildren<UILabel>();
            int tempID = int.Parse(lb.text);
            moveItemControll q_item = curChildList[i].GetComponent<moveItemControll>();
            // Clearing the die flag also resets each remaining item to the small scale through the
            // setter.
            q_item.setMyDie = false;
            q_item.setMyAngle = -17 + headAngle * i;
            if (tempID == NexID) {
                CurChildNum = i;
            }
        }

        startSpringCenter(1);
    }
    /// <summary>
    /// Restores all children in their original order, undoes the die state, relays them and selects
    /// the one whose label equals rold_ID before springing to it.
    /// </summary>
    public void goToNewRound(int rold_ID){

        curChildList.Clear();
        curChildList.AddRange(childlist);

        for (int i = 0; i < curChildList.Count; i++) {
            moveItemControll q_item = curChildList[i].GetComponent<moveItemControll>();
            q_item.setMyDie = false;
        }

        for (int i = 0; i < curChildList.Count; i++) {
            curChildList[i].localPosition = childposition[i];
            moveItemControll q_item = curChildList[i].GetComponent<moveItemControll>();
            q_item.setMyAngle = -17 + headAngle * i;
            q_item.setSlotNum = i;
            UILabel lb = curChildList[i].GetComponentInChildren<UILabel>();
            if (rold_ID == int.Parse(lb.text)) {
                CurChildNum = i;
            }
        }    

        startSpringCenter(1);  
    }

    /// <summary>
    /// Does nothing on an empty list. moveItemControll calls it every frame while its item is in
    /// front during a drag.
    /// </summary>
    public void setChildToBig(int num){
        if (curChildList.Count == 0) {
            return;
        }

        CurChildNum = num;
        moveItemControll item = curChildList[num].GetComponent<moveItemControll>();
        item.setScale(true);
        UILabel lb = curChildList[num].GetComponentInChildren<UILabel>();
        setNameLevel(int.Parse(lb.text));

        
    }
    private void setNameLevel(int rold_ID){

        manager.Swap(rold_ID);          

        int tempLevel = 0;
        // Level comes from the last soldier whose ID matches; 0 is shown when none does.
        for (int i = 0; i < SoldiersList.Count; i++) {
            if (rold_ID == SoldiersList[i].GetComponent<Soldiers>().ID) {
                tempLevel = SoldiersList[i].GetComponent<SpriteInformation>().Level;
            }
        }
        
        label_level.text = tempLevel.ToString();

        // The ID is reduced the same way as the portraits, then offset by 1001 to index the name
        // table, e.g. 123456 gives 1234 and index 233; a reduced ID below 1001 throws.
        int test_one = rold_ID;
        if (test_one >= 100000) {
            test_one /= 100;
        } else if (test_one >= 10000 && test_one < 100000) {
            test_one /= 10;
        }

        

        label_name.text = ChineseConfig.ChineseString_RoleName[test_one-1000-1];

    }
}
