/*
 * Shows the result of a battle: it fills the opponent slots from UIClass.CurrentRobbotList, covers
 * the first EscortComplete slots, reports the result to the server and lays out the dropped items.
 * Start fills the slots right away from the shared list while RobbotSettleList runs. That
 * coroutine loads the reply through LoadData and builds UIClass.DropEquipmentList and
 * DropNewEquipmentList, then creates one item prefab per drop. dataLoadDone becomes true once the
 * request finishes without a network error, and ExitRobbotSettle goes back to the "Robbot-iphone"
 * scene only after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRobbotSettle : MonoBehaviour
{
    public UIThiefDetail[] ThiefList;
    public GameObject Loading;
    public GameObject BottomPanel;

    /// <summary>
    /// Guards ExitRobbotSettle so the screen can't be left before the result request has finished.
    /// </summary>
    private bool dataLoadDone = false;
	// Use this for initialization
	void Start () {
        StartCoroutine("RobbotSettleList");
        _showCurrentRobbotResult();

        // Scales BottomPanel's parent: 0.78 for widths of 1024 or 2048, 0.88 for 960, unchanged
        // for any other width.
        if (Screen.width == 1024 || Screen.width == 2048)
        {
            BottomPanel.transform.parent.localScale = new Vector3(0.78f, 0.78f, 1f);
        }
        else if (Screen.width == 960)
        {
            BottomPanel.transform.parent.localScale = new Vector3(0.88f, 0.88f, 1f);
        }
	}

    private void ExitRobbotSettle()
    {
        if (dataLoadDone)
        {
            // Cleared before loading so that a second call while the scene loads doesn't start
            // another load.
            dataLoadDone = false;
            UIClass.NextSceneName = "Robbot-iphone";
            Application.LoadLevel(UIClass.NextSceneName);
        }
    }

    private void _showCurrentRobbotResult()
    {
        for (int i = 0; i < UIClass.CurrentRobbotList.Count && i < ThiefList.Length; i++)
        {
            ThiefList[i].SetCurrentThiefInfo(UIClass.CurrentRobbotList[i]);
            // EscortComplete is used as a count: with 2, slots 0 and 1 are covered.
            if (i < GameManager.Instance.EscortComplete)
            {
                ThiefList[i].Cover.gameObject.SetActive(true);
            }
        }
    }

    IEnumerator RobbotSettleList()
    {
        // rlt carries EscortComplete, and sid carries the value stored when the battle began.
        string postString = "userid=" + PlayerClass.Global_UserId + "&sid=" + UIClass.RobbotTeamID + "&rlt=" + GameManager.Instance.EscortComplete.ToString();

        WWW http = Http.FilterPostData("http://game-server.example/snatch/result", postString);
        yield return http;

        SysFunctionClass.NORNETRO("robbot result : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "RobbotSettleList";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            if (getBackJson.ContainsKey("equipment"))
            {
                LoadData.LoadEquipment(getBackJson["equipment"].Array);
            }

            if (getBackJson.ContainsKey("item"))
            {
                LoadData.LoadItem(getBackJson["item"].Array);
            }
            _getMaterialInfo(getBackJson["boxbonus"].Array);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, transform.parent.transform);
        }
        // Runs after success and after a server error message, so exit is allowed in both cases. A
        // network error returns earlier and leaves the overlay shown.
        Loading.gameObject.SetActive(false);
        dataLoadDone = true;
    }

    /// <summary>
    /// Every drop is added to DropEquipmentList. Type "1" is checked with CheckHasItem and type "2"
    /// with CheckHasEquipment, and a drop the player lacks also goes to DropNewEquipmentList. Other
    /// types appear only in the full list.
    /// </summary>
    private void _getMaterialInfo(Boomlagoon.JSON.JSONArray json)
    {
        UIClass.DropEquipmentList.Clear();
        UIClass.DropNewEquipmentList.Clear();
        foreach (Boomlagoon.JSON.JSONValue array in json)
        {
            Boomlagoon.JSON.JSONObject item = Boomlagoon.JSON.JSONObject.Parse(array.ToString());
            DropEquipmentItem EquipmentDrop= new DropEquipmentItem();
            EquipmentDrop.EquipId = item["id"].Str;
            EquipmentDrop.EquipNum = item["num"].Str;
            EquipmentDrop.EquipType = item["type"].Str;

            EquipmentDrop.BoxID = item["box"].Str;

            UIClass.DropEquipmentList.Add(EquipmentDrop);

            //检查装备表中是否有这个id，没有就添加，避免重复
            if (EquipmentDrop.EquipType == "1")
            {
                if (!PlayerFunctionClass.CheckHasItem(EquipmentDrop.EquipId.ToString()) && !UIClass.DropNewEquipmentList.Contains(EquipmentDrop))
                {
                    UIClass.DropNewEquipmentList.Add(EquipmentDrop);
                }

            }
            else if (EquipmentDrop.EquipType == "2")
            {
                if (!PlayerFunctionClass.CheckHasEquipment(EquipmentDrop.EquipId.ToString()) && !UIClass.DropNewEquipmentList.Contains(EquipmentDrop))
                {
                    UIClass.DropNewEquipmentList.Add(EquipmentDrop);
                }
            }
        }
        _generateRobbotItem();
    }

    /// <summary>
    /// Places one prefab per drop in a row at x = -377 + i*100, so the third drop (i = 2) sits at
    /// -177. Any type other than "1" is looked up as equipment for its star count, which picks the
    /// background. The icon is drawn one depth above that background.
    /// </summary>
    private void _generateRobbotItem()
    {
        if (UIClass.DropEquipmentList.Count > 0)
        {
            for (int i = 0; i < UIClass.DropEquipmentList.Count; i++)
            {
                GameObject RobbotAward = Instantiate(Resources.Load("Prefabs/nornetro/RobbotCenter/RobbotItem")) as GameObject;
                RobbotAward.transform.parent = BottomPanel.transform;
                RobbotAward.transform.localScale = Vector3.one;
                RobbotAward.transform.localPosition = new Vector3(-377 + i * 100, 34, 0);

                int currentEquipmentStar = 0;
                if (UIClass.DropEquipmentList[i].EquipType == "1")
                {
                    currentEquipmentStar = int.Parse(SysFunctionClass.GetItemById(UIClass.DropEquipmentList[i].EquipId).item_star);
                }
                else
                {
                    currentEquipmentStar = int.Parse(SysFunctionClass.GetEquipmentById(UIClass.DropEquipmentList[i].EquipId.ToString()).star);
                }
                RobbotAward.transform.FindChild("IconBG").GetComponent<UISprite>().spriteName = UIGlobalEquipmentController.SetCurrentEquipBGInfo(currentEquipmentStar);

                GameObject equipIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(UIClass.DropEquipmentList[i].EquipId), RobbotAward.transform);
                equipIcon.transform.localScale = new Vector3(0.55f, 0.55f, 1f);
                equipIcon.transform.localPosition = Vector3.zero;
                equipIcon.GetComponent<UISprite>().depth = RobbotAward.transform.FindChild("IconBG").GetComponent<UISprite>().depth + 1;
            }
        }
    }

    private void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "RobbotSettleList":
                StartCoroutine("RobbotSettleList");
                break;

            default:
                break;
        }
    }
}
