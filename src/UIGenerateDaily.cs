/*
 * Builds the current month's calendar from the signed days and keeps the sign-count label in step.
 * UpdateDailySign creates one cell per day, named by its 1-based day number. UpdateDailySignTime
 * later finds today's cell by that name to mark it after a claim.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIGenerateDaily : MonoBehaviour
{
    public UILabel SignTimes;
    public static UIGenerateDaily instant;

    void Start()
    {
        instant = this;
    }
    
    public void UpdateDailySignTime()
    {
        // Relies on the label holding the integer that UpdateDailySign wrote.
        int times = int.Parse(SignTimes.text) + 1;
        SignTimes.text = times.ToString();
        transform.FindChild(DateTime.Now.Day.ToString()).transform.FindChild("Cover").gameObject.SetActive(true);
        transform.FindChild(DateTime.Now.Day.ToString()).transform.FindChild("bg").GetComponent<UISprite>().spriteName = "huodong020";
    }
    public void UpdateDailySign(List<int> signIndex)
    {
        int MonthDay = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
        for (int i = 0; i < MonthDay; i++)
        {
            string Icon = String.Empty;
            // Days up to today and later days get different backgrounds. A signed day overrides
            // both and shows its cover.
            if (i + 1 <= DateTime.Now.Day)
            {
                Icon = "huodong021";
            }
            else
            {
                Icon = "huodong022";
            }
            bool active = false;
            if (signIndex.Contains(i + 1))
            {
                Icon = "huodong020";
                active = true;
            }
            _generateCurrentDay(active, i, Icon);
        }
        SignTimes.text = signIndex.Count.ToString();
    }
    void _generateCurrentDay(bool cover,int index,string name)
    {
        GameObject Day = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/Day")) as GameObject;
        Day.transform.parent = transform;
        Day.transform.localScale = Vector3.one;
        Day.gameObject.name = (index + 1).ToString();
        // The grid has seven columns 75 apart, with rows 58.5 lower each. Index 9 lands in column
        // 2, row 1, at (-77, 59.5).
        Day.transform.localPosition = new Vector3(-227f + index % 7 * 75f, 118f - index / 7 * 58.5f, 0);
        Day.transform.FindChild("Cover").gameObject.SetActive(cover);
        Day.transform.FindChild("bg").GetComponent<UISprite>().spriteName=name;
        Day.transform.FindChild("Label").GetComponent<UILabel>().text=(index+1).ToString();
    }
}
