/*
 * Represents one row of the mail list. SetCurrentMailDetail copies a MailInfoStruct into the row's
 * string fields and sets its icons. A click through ShowDetail, or a call to ShowCurrentMailInfo,
 * opens the row: the controller's previously selected frame is hidden, this row's frame flips in,
 * and the row becomes the controller's current mail. A flag of "0" means unread. On the first open
 * the flag becomes "1" locally and a coroutine asks MailCenterClass to fetch the mail by msg_id.
 * IsRequest tells the controller whether that fetch was started.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 描述邮件列表中某一项
/// </summary>
public class UIMailDetail : MonoBehaviour
{
    public int Order;
    public UILabel Title;
    public UILabel Date;
    public UISprite ReadIndex;//邮件阅读状态指示
    public UISprite Frame;//邮件本身的状态图案指示(是否给出了外观样式和奖励提示)
    public GameObject SelectedFrame;
    public UIMailCenterController MailController;
    public int BelongMarks;
    public UIEventListener ShowDetail;

    /// <summary>
    /// 承载邮件数据的属性变量
    /// </summary>
    public string user_id,
                    nickname,
                    msg_id,
                    msg_category_id,
                    bonus_id_type,
                    bonus_id,
                    title,
                    content,
                    send_time,
                    flag,
                    bonus_num;


    private void Start()
    {
        // ShowDetail must be assigned before Start runs, or no click will open the row.
        ShowDetail.onClick = SetMailToRead;
    }
    /// <summary>
    /// 当前邮件被指定为已读状态
    /// </summary>
    private void SetMailToRead(GameObject pt)
    {
        bool IsRequest = false;

        // The flag changes before the request starts, so later clicks on the same row send no
        // second request.
        if (flag == "0")
        {
           
            IsRequest = true;
            flag = "1";

            StartCoroutine("downMailByID");
        }
       
        // The controller keeps a single selected frame for all rows, so hiding the old one keeps
        // only one row highlighted.
        if (MailController.SelectedFrame != null)
        {
            //去掉之前显示的选中状态
            MailController.SelectedFrame.gameObject.SetActive(false);
        }

        Frame.spriteName = "youjian003";//打开的图片
        // A BelongMarks of 1 keeps the indicator with the opened sprite; any other value hides it.
        if (BelongMarks == 1)
        {
            ReadIndex.spriteName = "youjian008";
        }
        else
        {
            ReadIndex.gameObject.SetActive(false);
        }
        _showFrameEffects(SelectedFrame);
        SelectedFrame.gameObject.SetActive(true);
        // The controller fields are set before ShowCurrentMailInfo(IsRequest), so it reads this
        // row as the current mail.
        MailController.SelectedFrame = SelectedFrame; 
        MailController.CurrentActionMail = this;
        MailController.ShowCurrentMailInfo(IsRequest);
    }
    /// <summary>
    /// 展示当前项的邮件信息
    /// </summary>
    public void ShowCurrentMailInfo()
    {
        // Runs the same steps as the click handler, for callers that have no clicked GameObject to
        // pass.
        bool IsRequest = false;

        if (flag == "0")
        {
            IsRequest = true;
            flag = "1";
            StartCoroutine("downMailByID");
        }
        if (MailController.SelectedFrame != null)
        {
            MailController.SelectedFrame.gameObject.SetActive(false);
        }
        Frame.spriteName = "youjian003";
        if (BelongMarks == 1)
        {
            ReadIndex.spriteName = "youjian008";
        }
        else
        {
            ReadIndex.gameObject.SetActive(false);
        }

        _showFrameEffects(SelectedFrame);
        SelectedFrame.gameObject.SetActive(true);
        MailController.SelectedFrame = SelectedFrame;
        MailController.CurrentActionMail = this;
        MailController.ShowCurrentMailInfo(IsRequest);
    }
    /// <summary>
    /// 设置具体每个邮件项邮件数据的方法
    /// </summary>
    public void SetCurrentMailDetail(MailInfoStruct mail,int order,int marks)
    {
        // The caller supplies order and marks; marks is stored as BelongMarks.
        Order = order;
        Title.text = mail.title;
        Date.text = mail.send_time;

        //赋值发送过来的邮件数据信息
        user_id = mail.user_id;
        nickname = mail.nickname;
        msg_id = mail.msg_id;
        msg_category_id = mail.msg_category_id;
        bonus_id = mail.bonus_id;
        bonus_id_type = mail.bonus_id_type;
        title = mail.title;
        content = mail.content;
        send_time = mail.send_time;
        flag = mail.flag;
        BelongMarks = marks;
        bonus_num = mail.bonus_num;

        /*flag为0的时候是未读状态*/
        if (flag != "0")
        {
            // Read mail keeps its indicator only when marks is 1 and flag is not "2". For example,
            // flag "2" with marks 1 hides it. Unread mail keeps the prefab's sprites.
            if (BelongMarks == 1 && flag != "2")
            {
                ReadIndex.spriteName = "youjian008";
            }
            else
            {
                ReadIndex.gameObject.SetActive(false);
            }
            Frame.spriteName = "youjian003";

        }

    }

    /*邮件项打开与关闭的动画摆布*/
    private void _showFrameEffects(GameObject pg)
    {
        // Any earlier tween is removed first, so each selection starts a fresh animation instead
        // of stacking tweens.
        if (pg.GetComponent<TweenRotation>())
        {
           Destroy(pg.GetComponent<TweenRotation>());
        }
        TweenRotation showFrameEffect = pg.AddComponent<TweenRotation>();
        // Turns the frame from edge-on (90° about Y) to flat over 0.3 s, a flip-open effect.
        showFrameEffect.from = new Vector3(0, 90, 0);
        showFrameEffect.to = new Vector3(0, 0, 0);
        showFrameEffect.duration = 0.3f;


    }

    /*打开点击状态的邮件，请求邮件阅读状态*/
    IEnumerator downMailByID()
    {

        // The fetch is waited on through MailCenterClass's own coroutine and ends when it does.
        string messageID = msg_id;
        //已读执行的函数
        yield return StartCoroutine(MailCenterClass.MailCenterClassInstance.httpDownMailByID(messageID));
    }
    /*更新当前选中请的邮件数据*/
    private void _updateCurrentMailInfo(MailInfoStruct mail)
    {
        // Unlike SetCurrentMailDetail, this leaves the labels, Order, BelongMarks and bonus_num
        // unchanged.
        user_id = mail.user_id;
        nickname = mail.nickname;
        msg_id = mail.msg_id;
        msg_category_id = mail.msg_category_id;
        bonus_id = mail.bonus_id;
        bonus_id_type = mail.bonus_id_type;
        title = mail.title;
        content = mail.content;
        send_time = mail.send_time;
        flag = mail.flag;
    }
}
