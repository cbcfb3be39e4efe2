/*
 * Shows the selected teammate's name and level in a friend-request popup and, after a short delay,
 * locks scrolling on the "PageLiest" object through its LeveLMouse component. Cancel, or confirm
 * after the add-friend request, unlocks scrolling again and destroys the popup; the eventActive
 * flag stops repeated taps.
 */
using UnityEngine;
using System.Collections;

public class UIFriendRequest : MonoBehaviour {
    public UILabel Name;
    public UILabel Level;
    private bool eventActive = true;

 
    IEnumerator Start()
    {

        Name.text = "[" + TeamManagerClass.SelectedTeammater.lblName + "]";
        Level.text = "Lv." + TeamManagerClass.SelectedTeammater.lblLV.ToString();

        // The 0.4 s wait comes before the lock; if "PageLiest" is not found, nothing is locked.
        yield return new WaitForSeconds(0.4f);

        GameObject targetObj = GameObject.Find("PageLiest");

        if (targetObj)
        {
            LeveLMouse lm = targetObj.GetComponent<LeveLMouse>();
            lm.canMove = false;
            lm.InitMouseState();
        }
    }
   
    /*取消添加好友请求*/
    void CancleAction()
    {
        // Only touches with fewer than two fingers count, and clearing eventActive stops a second
        // close while Destroy is pending.
        if (Input.touchCount < 2 && eventActive==true)
        {
            eventActive = false;
            CanMoveLand();
            Destroy(gameObject);
        }

    }
    /*确认添加好操作，请求服务器*/
      void ConfirmAction()
    {
        if (Input.touchCount < 2 && eventActive == true)
        {
            eventActive = false;
            // Taps are ignored for 0.5 s, until activeEventAction sets eventActive back.
            Invoke("activeEventAction", 0.5f);
            string nickname = TeamManagerClass.SelectedTeammater.lblName;
            StartCoroutine(AddFriendUpdateSever(nickname));



        }


    }
      void activeEventAction()
      {
          eventActive = true;

      }


    /*请求服务端,添加好友请求*/
    IEnumerator AddFriendUpdateSever(string nickname)
    {
       
        string _strRet = string.Empty;
        
        string postString = "userid="+PlayerClass.Global_UserId+"&nickname="+nickname;
        _strRet = HttpClient.GetHtml("http://game.example/user/friends/act/add", postString, null);
        // Unity resumes the coroutine on the next frame after yielding a plain object, and the
        // popup closes whatever the response was.
        yield return _strRet;

        CanMoveLand();
        Destroy(gameObject);

    }

    /// <summary>
    /// Undoes the lock set in Start, so the list can scroll once the popup is gone.
    /// </summary>
    void CanMoveLand()
    {
        GameObject targetObj = GameObject.Find("PageLiest");
        if (targetObj)
        {
            LeveLMouse lm = targetObj.GetComponent<LeveLMouse>();
            lm.canMove = true;

        }


    }
}
