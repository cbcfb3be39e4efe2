/*
 * Downloads the player's mail list over HTTP, has LoadData fill PlayerClass.Global_MailList from
 * the response, then sorts that global list into three local lists by category. On a network error
 * it shows an error popup under the parent transform. The popup's click handler retries the
 * request that failed, read from UIClass.CurrentNetworkConnection, and uses lastMessageID for the
 * single-message request. The static instance is only set in Start, so other code can reach it
 * only after this component has started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class MailCenterClass : MonoBehaviour {
	/// <summary>
	/// Assigned in Start and null until then; a later instance overwrites an earlier one.
	/// </summary>
	public static MailCenterClass MailCenterClassInstance;
	
	public List<MailInfoStruct> MailCenterSystemMail = new List<MailInfoStruct>();
	public List<MailInfoStruct> MailCenterAwardMail = new List<MailInfoStruct>();
	public List<MailInfoStruct> MailCenterInviteMail = new List<MailInfoStruct>();

	/// <summary>
	/// Holds the id from the last httpDownMailByID call so ErrorBtn can resend the same request.
	/// </summary>
	string lastMessageID="";

	void Start () {
		MailCenterClassInstance=this;
		
	}
	
	void clearLocalMail(){
		MailCenterSystemMail.Clear();
		MailCenterAwardMail.Clear();
		MailCenterInviteMail.Clear();
	}
	/// <summary>
	/// Clears first so repeated downloads do not duplicate entries; category "1" goes to system,
	/// "2" to award, "3" to invite, and any other value is dropped.
	/// </summary>
	void UpdateLocalMail(){
		clearLocalMail();
		foreach(StructPlayerMailList singleMaile in PlayerClass.Global_MailList){
			MailInfoStruct info=convertJson2MailDetail(singleMaile);
			switch(singleMaile.msg_category_id){
			case "1":
				MailCenterSystemMail.Add(info);
				break;
			case "2":
				MailCenterAwardMail.Add(info);
				break;
			case "3":
				MailCenterInviteMail.Add(info);
				break;
			default:
				break;
			}
		}
	}
	
	public IEnumerator httpDownMail(){
		WWW http=Http.FilterPostData("http://mail.example/user/mail/act/list/userid/"+PlayerPrefs.GetString("userid"),null);
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection="httpDownMail";
			GameObject errorPop=Http.ErrorPop(transform.parent.transform);
			UIEventListener.Get(errorPop).onClick=ErrorBtn;
			yield break;
		}
		JSONObject responseJson=JSONObject.Parse(http.text);
		// Only an "error" value of 0 reloads the global list; otherwise the local lists are
		// rebuilt from whatever the global list already held.
		if(responseJson.GetNumber("error")==0){
			LoadData.LoadMail(responseJson.GetArray("list"));
		}
		UpdateLocalMail();
	}
	
	
	void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection){
			case "httpDownMail":
				// The string form restarts the list download, which takes no argument.
				StartCoroutine("httpDownMail");
				break;
			case "httpDownMailByID":
				StartCoroutine(httpDownMailByID(lastMessageID));
				break;
			default:
				break;
			
		}
	}
	
	MailInfoStruct convertJson2MailDetail(StructPlayerMailList jd){
		MailInfoStruct loadingstruct = new MailInfoStruct();
		loadingstruct.user_id = jd.user_id;
		loadingstruct.msg_id = jd.msg_id;
		// A null category becomes an empty string, which UpdateLocalMail's switch treats as
		// unknown and skips.
		loadingstruct.msg_category_id = jd.msg_category_id==null? "":jd.msg_category_id;
		loadingstruct.bonus_id_type = jd.bonus_id_type==null? "":jd.bonus_id_type;
		loadingstruct.bonus_id = jd.bonus_id==null? "":jd.bonus_id;
		loadingstruct.title = jd.title;
		loadingstruct.content = jd.content;
		loadingstruct.send_time = jd.send_time;
		loadingstruct.flag = jd.flag;
		loadingstruct.bonus_num = jd.bonus_amount;
		return loadingstruct;
	}
	
	public IEnumerator httpDownMailByID(string messageID){
		lastMessageID=messageID;
		string postString="userid="+PlayerClass.Global_UserId+"&msgid="+messageID;
		WWW http=Http.FilterPostData("http://mail.example/user/mail/act/view",postString);
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection="httpDownMailByID";
			GameObject errorPop=Http.ErrorPop(transform.parent.transform);
			UIEventListener.Get(errorPop).onClick=ErrorBtn;
			yield break;
		}

	}
}
