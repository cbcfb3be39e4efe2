using UnityEngine;

public class Mission_NewbieGuide : MonoBehaviour {

    public string curType = "-1";

	// Use this for initialization
	void Awake () {
	
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Sets type "13" only when exactly 12 stages are in history and the user's "H13" pref is 1 or
    /// unset.
    /// </summary>
    void init() {

        curType = "-1";
        if (PlayerClass.Global_StageHistory.Count == 12)
        {
            int flg = PlayerPrefs.GetInt(PlayerClass.Global_UserId + "H13",1);
            if (flg == 1)
            {
                curType = "13";
            }
        }
    }
}
