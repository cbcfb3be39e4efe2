/*
 * Logs the current user id on start; TestWeb waits for a test request and then clears
 * SysConfigClass.Global_Equipment, whatever the response.
 */
using UnityEngine;
using System.Collections;

public class MainMenuController : MonoBehaviour
{
	
	
	void Start ()
	{
		Debug.Log( PlayerClass.Global_UserId);
	}
	
	private IEnumerator TestWeb()
	{
		bool ttt = false;
		string text = string.Empty;
		WWW http = new WWW("http://test-server.example/user/test/type/2");
		yield return http;
		
		SysConfigClass.Global_Equipment.Clear();
	}
}
