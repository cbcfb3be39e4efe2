/*
 * Chooses the result screen to show under a given parent, based on a mode type and a result where
 * 1 means success. Success and failure map to fixed prefab paths for each type. Failures of types
 * 0 and 5 share the LoseUI prefab, and a type 5 success opens the SettleCenter prefab instead. A
 * type 2 failure, or any type not listed, shows nothing.
 */
using UnityEngine;
/// <summary>
/// UI game settle center.
/// </summary>
public class UIGameSettleCenter : MonoBehaviour {
	
	/// <summary>
	/// transPa becomes the parent of whichever prefab is created.
	/// </summary>
	public static void ShowCurrentSettle(int type,int result,Transform transPa)
	{
	    string _currentSettlePath = "Prefabs/nornetro/";
        string _currentRenbeNex = "Prefabs/renbenex/NewPrefab/";
		switch(type)
		{
		case 0:
			if(result==1){//success
					string _currentPath = _currentSettlePath + "GameOver/PassedGame";
					ShowPassGameSuccess( _currentPath, transPa);
			}else{//fail
				string _currentPath = _currentRenbeNex + "LoseUI";
					ShowPassGameSuccess( _currentPath, transPa);
			}
		break;
		case 1:
			if(result==1){
				string _currentPath = _currentSettlePath + "ArenaCenter/ArenaSettleSuccess";
				ShowPassGameSuccess( _currentPath, transPa);
			}else{
				string _currentPath = _currentSettlePath + "ArenaCenter/ArenaSettleFail";
				ShowPassGameSuccess( _currentPath, transPa);
			}
		break;
		case 2:
			if(result==1)
			{
				string _currentPath = _currentSettlePath + "GoldMountain/GloldSettle";
				ShowPassGameSuccess( _currentPath, transPa);
			}
		break;
		case 3:
			if(result==1){
				string _currentPath = _currentSettlePath + "RobbotCenter/RobootSettleSuccess";
				ShowPassGameSuccess( _currentPath, transPa);
			}else {
				string _currentPath = _currentSettlePath + "RobbotCenter/RobootSettleFail";
				ShowPassGameSuccess( _currentPath, transPa);
			}
			break;
		case 5:
			if(result==1){//success
				// A type 5 success goes straight to settlement, with no intermediate pass screen.
				turnToSettle(transPa);
			}else {//fail
				string _currentPath = _currentRenbeNex + "LoseUI";
				ShowPassGameSuccess( _currentPath, transPa);
			}
			break;
        default:
            break;
		}

	}

	/// <summary>
	/// Creates SettleCenter under transPa, named "SettleMent" and reset to origin and unit scale.
	/// Unlike the victory screen, it does not check for an existing copy first.
	/// </summary>
	private static void turnToSettle(Transform transPa) {
        GameObject settle = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Settlement/SettleCenter"));
        settle.transform.parent = transPa;
        settle.gameObject.name = "SettleMent";
        settle.transform.localScale = Vector3.one;
        settle.transform.localPosition = Vector3.zero;

    }

	/// <summary>
	/// Loads the prefab at any given path, parents it to transPa and resets local position and
	/// scale. Setting the parent keeps world scale, so the reset is needed.
	/// </summary>
	private static void ShowPassGameSuccess(string path,Transform transPa)
	{
		GameObject _gameSFSuccess = (GameObject)Instantiate(Resources.Load(path));
		_gameSFSuccess.transform.parent = transPa;
		_gameSFSuccess.transform.localPosition = new Vector3(0f , 0f , 0f);
		_gameSFSuccess.transform.localScale = new Vector3(1f , 1f , 1f);
		
	}
}
