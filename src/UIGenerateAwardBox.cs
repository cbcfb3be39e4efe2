/*
 * Shows award boxes three per page, each unlocked by a number of continuous sign-in days.
 * UIDailyActivityController pushes the box thresholds and the day count through
 * UpdateAwardBoxStation. That method sorts the thresholds ascending, returns to the first page,
 * sets the page buttons and draws the page. UpdateCurrentAwardStation raises the count by one
 * after a claim and redraws. Every redraw destroys the previous box objects and builds new ones
 * from the prefab. A box's button is disabled when its threshold exceeds the count or appears in
 * the daily controller's received list, so that list must be filled before drawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGenerateAwardBox : MonoBehaviour
{
    public UIEventListener[] PageButtonEvent;
    /// <summary>
    /// startIndex is the first box index on the current page and moves in steps of 3 from 0.
    /// </summary>
    private int startIndex;
    /// <summary>
    /// Index of the last box in the sorted list; it is -1 when there are no boxes.
    /// </summary>
    private int EndIndex;
    private int continuseTime;
    /// <summary>
    /// Page-button debounce flag, reset 0.5 s after each handled click.
    /// </summary>
    bool eventAction = true;
    List<GameObject> boxList=new List<GameObject>();
    List<AwardBox> currentAwardBox = new List<AwardBox>();
    public static UIGenerateAwardBox instant;

    void Start()
    {
        instant = this;
        for (int i = 0; i < PageButtonEvent.Length; i++)
        {
            PageButtonEvent[i].onClick = PageButtonEventHandle;
        }
    }
    public void UpdateCurrentAwardStation()
    {
        continuseTime++;
        _updateCurrentBox();
    }
    public void UpdateAwardBoxStation(List<AwardBox> awardBoxList,int count)
    {
        continuseTime = count;
        currentAwardBox = awardBoxList;
        _sortAwardBox();
        startIndex = 0;
        _setCurrentPageButtonStation(false, 0);
        // With 0 to 3 boxes, EndIndex is below 3 and everything fits on one page. With 5 boxes,
        // EndIndex is 4 and the right button is enabled.
        EndIndex = currentAwardBox.Count - 1;
        if (EndIndex < 3)
        {
            _setCurrentPageButtonStation(false, 1);
        }
        else
        {
            _setCurrentPageButtonStation(true, 1);
        }
        _updateCurrentBox();
    }
    void _sortAwardBox()
    {
        // Orders by numeric threshold, so "10" comes after "7". A non-numeric value throws.
        currentAwardBox.Sort((AwardBox t, AwardBox m) =>
        {
            int first = int.Parse(t.Value);
            int second = int.Parse(m.Value);
            return first - second;
        });
    }
    void _resetCurrentBoxList()
    {
        if (boxList.Count > 0) 
        {
            for (int j = 0; j < boxList.Count; j++ ) 
            {
                // Unity's null check skips boxes that were already destroyed elsewhere.
                if (boxList[j].gameObject) 
                {
                    Destroy(boxList[j].gameObject);
                }
            }
            boxList.Clear();
        }
    }
    void _updateCurrentBox()
    {
        _resetCurrentBoxList();
        // Draws up to three boxes, and i % 3 picks the on-screen slot. The icon depends on the
        // absolute index: indexes 0–2, 3–4 and 5 onward get three different sprites.
        for (int i = startIndex; i < startIndex + 3; i++)
        {
            if (i<=EndIndex)
            {
                string boxIcon = string.Empty;
                if (i < 3)
                {
                    boxIcon = "jingjichang026";
                }
                else if (i < 5)
                {
                    boxIcon = "jingjichang027";
                }
                else
                {
                    boxIcon = "jingjichang028";
                }
                bool awardAction = true;
                if (i>5)
                {
                    awardAction = false;
                }
                _generateCurrentDay(i%3, boxIcon, awardAction,i);
            }
        }
    }
    void _generateCurrentDay(int index, string name, bool awardAction,int indexBox)
    {
        GameObject Day = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/AwardBox")) as GameObject;
        Day.transform.parent = transform;
        Day.transform.localScale = Vector3.one;
        Day.gameObject.name = index.ToString();
        // Slots 0, 1 and 2 sit at x = -175, 0 and 175.
        Day.transform.localPosition = new Vector3(-175f+ index % 3 * 175f, -102f, 0);
        UIAwardBox awardBox = Day.GetComponent<UIAwardBox>();
        awardBox.Icon.spriteName = name;
        awardBox.Times.text = string.Format(ChineseConfig.Robbot[1], currentAwardBox[indexBox].Value);
        awardBox.AwardBoxValue = currentAwardBox[indexBox].Value;
        int awardValue = int.Parse(currentAwardBox[indexBox].Value);
        // A box is locked when its threshold exceeds the continuous days. For example, a threshold
        // of 7 with 5 days disables and greys the button. Otherwise the button stays active unless
        // the box was already claimed, in which case it is disabled and relabelled.
        if (awardValue > continuseTime)
        {
            awardBox.AwardButton.GetComponent<BoxCollider>().enabled = false;
            awardBox.AwardButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong105";
            awardBox.AwardButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(200/255f, 200/255f, 200/255f);
            awardBox.AwardButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(70/255f, 70/255f, 70/255f);
        }
        else
        {
            if (UIDailyActivityController.Instant.AwardBoxRecieved.Contains(currentAwardBox[indexBox].Value))
            {
                awardBox.AwardButton.GetComponent<BoxCollider>().enabled = false;
                awardBox.AwardButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong105";
                UILabel Active = awardBox.AwardButton.transform.FindChild("Label").GetComponent<UILabel>();
                Active.text = ChineseConfig.MailVar[1];
                Active.color = new Color(200/255f, 200/255f, 200/255f);
                Active.effectColor = new Color(70/255f, 70/255f, 70/255f);
            }
        }
        boxList.Add(Day);
    }
    void _activeEventAction()
    {
        eventAction = true;
    }
    /// <summary>
    /// Ignores clicks for 0.5 s after one is handled. The two buttons are told apart by object
    /// name.
    /// </summary>
    void PageButtonEventHandle(GameObject pt)
    {
        if (eventAction)
        {
            eventAction = false;
            Invoke("_activeEventAction", 0.5f);
            switch (pt.gameObject.name)
            {
                case "LeftButton":
                    LeftButtonClick();
                    break;
                case "RightButton":
                    RightButtonClick();
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Index 0 is the left button and 1 is the right. Disabling also turns off the collider, so
    /// clicks stop reaching the button.
    /// </summary>
    void _setCurrentPageButtonStation(bool active, int index)
    {
        if (active)
        {
            PageButtonEvent[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
            PageButtonEvent[index].GetComponent<BoxCollider>().enabled = true;
        }
        else 
        {
            PageButtonEvent[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
            PageButtonEvent[index].GetComponent<BoxCollider>().enabled = false;
        }
    } 
    void LeftButtonClick()
    {
        // Going back always re-enables the right button. The left button is disabled once the
        // first page is reached.
        if (startIndex>0)
        {
            startIndex -= 3;
            _updateCurrentBox();
            _setCurrentPageButtonStation(true, 1);
            if (startIndex == 0)
            {
                _setCurrentPageButtonStation(false, 0);
            }
        }
    }
    void RightButtonClick()
    {
        // With EndIndex 7, pages start at 0, 3 and 6. From 6, 6 + 3 = 9 > 7, so the right button
        // is disabled.
        if (startIndex + 3 <= EndIndex)
        {
            startIndex += 3;
            _updateCurrentBox();
            _setCurrentPageButtonStation(true, 0);
            if (startIndex + 3 > EndIndex)
            {
                _setCurrentPageButtonStation(false, 1);
            }
        }
    }   
}
