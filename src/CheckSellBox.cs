/*
 * Keeps the list of entries picked for selling and shows it eight rows per page, with a page
 * label, arrow buttons, a sell button and a coin total. ListAdd and ListRemove both end in
 * RefreshAll, which runs NumRefresh, ButtonRefresh, ShowSellInfo and AllCoinRefresh in that order.
 * That order matters: the page count must exist before rows are picked, and the total is computed
 * while rows are filled. Entries with a sid are matched by sid; entries whose sid stays -1 are
 * matched by id and carry a count.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckSellBox : MonoBehaviour {
    public GameObject line;

    private GameObject[] showBox = new GameObject[8];
    private List<ShowInfo> allSellList = new List<ShowInfo>();

    public UILabel allCoin;
    
    public UILabel num;
    public int nowNum = 1;
    private int maxNum = 1;
    public UISprite leftBtn;
    public UISprite rightBtn;

    public GameObject sellButton;

    /// <summary>
    /// Sum of sellCoin times sellNum over the whole list. ShowSellInfo writes it and AllCoinRefresh
    /// reads it.
    /// </summary>
    private int allMoney;
    private static Dictionary<string, int> hw;
    

    void Start()
    {
        for (int i = 0; i < 8; i ++ )
        {
            // Rows are stacked 34 units apart from y 193 downward, so row 0 sits at 193 and row 7
            // at -45. Each row starts hidden until ShowSellInfo fills it.
            GameObject show = NGUITools.AddChild(line, Resources.Load("Prefabs/BagScenePrefab/Sell_Show") as GameObject);
            show.transform.localPosition = Vector3.up * (193 - i * 34);
            show.SetActive(false);
            showBox[i] = show;
        }
        allCoin.text = ChineseConfig.BagSellText[0];
        leftBtn.transform.parent.gameObject.AddComponent<UIEventListener>().onClick = BtnClick;
        rightBtn.transform.parent.gameObject.AddComponent<UIEventListener>().onClick = BtnClick;

        sellButton.AddComponent<UIEventListener>().onClick = UIBagController.instant.CheckSellMoreClick;
        NumRefresh();
        ButtonRefresh();
    }

    /// <summary>
    /// Empties the list and resets both page counters to 1 before redrawing, which hides every row
    /// and disables the sell button.
    /// </summary>
    public void InitCSB()
    {
        allSellList.Clear();
        nowNum = 1;
        maxNum = 1;
        RefreshAll();
    }

    public void RefreshAll()
    {
        NumRefresh();
        ButtonRefresh();
        ShowSellInfo();
        AllCoinRefresh();
    }
    /// <summary>
    /// 页码刷新
    /// </summary>
    /// <param name="needRefresh">是否刷新当前页码   为否的情况 则会保持当前页码刷新</param>
    private void NumRefresh(bool needRefresh = true)
    {
        if(allSellList.Count != 0)
        {
            // Pages round up: 17 entries give ceil(17 / 8) = 3 pages. The sell button takes clicks
            // only while the list has entries.
            maxNum = Mathf.CeilToInt((float)allSellList.Count / 8);
            sellButton.collider.enabled = true;
            sellButton.GetComponent<UISprite>().spriteName = "tongyong009";
            sellButton.transform.GetChild(0).GetComponent<UILabel>().color = new Color(73f / 255f, 11f / 255f, 12f / 255f);
            sellButton.transform.GetChild(0).GetComponent<UILabel>().effectColor = new Color(254f / 255f, 180f / 255f, 167f / 255f);
        }
        else
        {
            sellButton.collider.enabled = false;
            sellButton.GetComponent<UISprite>().spriteName = "qianghua056";
            sellButton.transform.GetChild(0).GetComponent<UILabel>().color = new Color(115f / 255f, 115f / 255f, 115f / 255f);
            sellButton.transform.GetChild(0).GetComponent<UILabel>().effectColor = new Color(212f / 255f, 212f / 255f, 212f / 255f);
        }
        // With needRefresh the view jumps to the last page, where a newly appended entry lands.
        // Paging passes false so the view stays on the chosen page.
        if (needRefresh)
            nowNum = maxNum;
        num.text = nowNum + "/" + maxNum;

    }
    
    private void ButtonRefresh()
    {
        // At each end of the page range, that arrow is greyed and its collider turned off, so
        // clicking cannot step nowNum below 1 or past maxNum.
        if(nowNum == 1)
        {
            leftBtn.spriteName = "tongyong018";
            leftBtn.transform.parent.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            leftBtn.spriteName = "tongyong010";
            leftBtn.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
        if(nowNum >= maxNum)
        {
            rightBtn.spriteName = "tongyong018";
            rightBtn.transform.parent.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            rightBtn.spriteName = "tongyong010";
            rightBtn.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void AllCoinRefresh()
    {
        string allItem = string.Empty;
        if(allSellList.Count != 0)
            allItem = allMoney.ToString();
        allCoin.text = ChineseConfig.BagSellText[0] + "[F7FF00]" + allItem;
    }

    private void ShowSellInfo()
    {
        int index = 0;
        int isEmpty = 0;
        for (int i = 0; i < allSellList.Count; i++ )
        {
            
            // Entry i is on page p when (p - 1) * 8 <= i <= (p - 1) * 8 + 7. On page 2 that is
            // entries 8 to 15, which fill rows 0 to 7 in order.
            if (i >= (nowNum - 1) * 8 && i <= (nowNum - 1) * 8 + 7)
            {
                showBox[index].SetActive(true);
                ShowBox script = showBox[index].GetComponent<ShowBox>();
                ShowInfo showInfo = allSellList[i];
                script.RefreshAll(showInfo.id, showInfo.star, showInfo.name, showInfo.sellCoin, showInfo.sellNum);
                index += 1;
            }
            // Every entry is summed here, not only those on this page, so the total covers the
            // whole list. sellCoin is the price of one, as the rows show it (ShowBox).
            isEmpty += allSellList[i].sellCoin * allSellList[i].sellNum;
        }


        // Rows past the last entry of this page are hidden, e.g. a last page holding 3 entries
        // hides rows 3 to 7.
        for (; index <= 7; index ++)
        {
            showBox[index].SetActive(false);
        }
        allMoney = isEmpty;
    }

    private void BtnClick(GameObject o)
    {
        switch(o.name)
        {
            case "LBtn":
                nowNum -= 1;
                break;
            case "RBtn":
                nowNum += 1;
                break;

        }
        // Passing false keeps the page just chosen instead of jumping to the last one. The coin
        // label is not redrawn, since paging leaves the list unchanged.
        NumRefresh(false);
        ButtonRefresh();
        ShowSellInfo();
    }
    
    public void ListAdd(ShowInfo o, bool isItem = false)
    {
        ShowInfo show = null;
        // Without isItem every call appends, so the same entry can be added twice unless the
        // caller checks ListHave first.
        if(!isItem)
            allSellList.Add(o);
        else
        {
            // With isItem, an entry with the same id is updated in place with the new count rather
            // than added again.
            foreach (ShowInfo s in allSellList)
            {
                if (s.id == o.id)
                {
                    show = s;
                    break;
                }
            }
            if (show != null)
                show.sellNum = o.sellNum;
            else
                allSellList.Add(o);
        }
        RefreshAll();
    }

    public void ListRemove(ShowInfo o, bool isItem = false)
    {
        int index = -1;
        for (int i = 0; i < allSellList.Count; i++)
        {
            if(!isItem)
            {
                if (allSellList[i].sid == o.sid)
                {
                    index = i;
                    break;
                }
            }
            else
            {
                if(allSellList[i].id == o.id)
                {
                    index = i;
                    break;
                }
            }
        }
        allSellList.RemoveAt(index);
        RefreshAll();
    }

    public bool ListHave(ShowInfo o, bool isItem = false)
    {
        
        foreach(ShowInfo s in allSellList)
        {
            if(!isItem)
            {
                if (s.sid == o.sid)
                    return true;
            }
            else
            {
                if (s.id == o.id)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds request text such as "&amp;id=5;7&amp;item=3|2" from sids 5 and 7 plus an id-keyed
    /// entry 3 with count 2. The trailing ';' of each part is cut and a part with no entries is
    /// left out, so an empty list yields an empty string.
    /// </summary>
    public string SellDate()
    {
        string s = "&id=";
        string j = "&item=";
        string t = string.Empty;
        foreach (ShowInfo s1 in allSellList)
        {
            if (s1.sid != -1)
                s += s1.sid + ";";
            else
                j += s1.id + "|" + s1.sellNum + ";";
        }
        if (s != "&id=")
            t += s.Substring(0, s.Length - 1);
        if (j != "&item=")
            t += j.Substring(0, j.Length - 1);
        return t;
    }

    public bool HaveHighStar()
    {
        foreach (ShowInfo s1 in allSellList)
        {
            if (s1.star >= 3)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the sids of sid-keyed entries when isItem is false, and the ids of entries whose sid
    /// is -1 when it is true.
    /// </summary>
    public List<int> GetID_List(bool isItem)
    {
        List<int> idList = new List<int>();
        foreach (ShowInfo s in allSellList)
        {
            if (s.sid != -1 && !isItem)
                idList.Add(s.sid);
            else if (s.sid == -1 && isItem)
                idList.Add(s.id);
        }
        return idList;
    }
    
    /// <summary>
    /// Matches by id only, whatever the sid, and returns 0 when no entry has that id.
    /// </summary>
    public int GetSellNum(ShowInfo o)
    {
        foreach(ShowInfo item in allSellList)
        {
            if (item.id == o.id)
                return item.sellNum;
        }
        return 0;
    }
}

/// <summary>
/// 存储出售界面信息的类
/// </summary>
public class ShowInfo
{
    public int id;
    public int sellCoin = 0;
    public string name;
    public int star;
    public int sellNum;
    /// <summary>
    /// -1 marks an entry keyed by id with a count. Any other value is the key used by ListRemove,
    /// ListHave, SellDate and GetID_List.
    /// </summary>
    public int sid = -1;
}
