/*
 * Drives one wheel item: each frame it counter-rotates against the parent so the portrait stays
 * upright, and during a drag a living item claims the selection when the parent angle nears its
 * own reference angle. Setting setMyDie also applies the hidden or small scale.
 */
using UnityEngine;

public class moveItemControll : MonoBehaviour {
    public Transform ParentPostion;

    private float myAngle;
    private bool curBigflg;
    private int MyslotNum;
    private bool die;

    public float setMyAngle {
        set { myAngle = value; }
        get { return myAngle; }
    }
    public int setSlotNum{
        set { MyslotNum = value; }
        get { return MyslotNum; }
    }
    public bool setMyDie{
        set { 
            die = value;
            setDieScale();
        }
        get { return die; }
    }

    

	// Use this for initialization
	void Start () {
        curBigflg = false;
        die = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (moveControll.instant.beginTouch == true && die == false) {
            getCurMyAngle();
        }
        
        changeMyAngle();
	}

    public void setScale(bool flg){
        curBigflg = flg;
        if (flg == true) {
            moveControll.instant.CurChildNum = MyslotNum;
            this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        } else {
            this.transform.localScale = new Vector3(0.72f, 0.72f, 1f);
        }
    }

    private void setDieScale(){
        if (die == true) {
            this.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
        } else {
            this.transform.localScale = new Vector3(0.72f, 0.72f, 1f);
        }
    }

    private void getCurMyAngle(){
        float angle = ParentPostion.localEulerAngles.z - myAngle;
        // In front while parent z minus myAngle lies in (-5, 30), e.g. slot 2 with myAngle 51 is
        // selected for parent angles between 46 and 81; it then calls setChildToBig every frame of
        // the drag.
        if (angle < 30 && angle > -5) {
            moveControll.instant.CurChildNum = MyslotNum;
            moveControll.instant.setChildToBig(MyslotNum);
            setScale(true);
        } else {
            setScale(false);
        }
    }
    private void changeMyAngle(){
        // Rotating by 360 minus the parent angle cancels the parent's rotation.
        float m_angle = 360 - ParentPostion.localEulerAngles.z;
        this.transform.localEulerAngles = new Vector3(0,0,m_angle);
    }
    


}
