/*
 * Drives one row button in the mission list. setType picks a title colour and a background sprite
 * for the mission category. setChoose shows or hides the selection highlight with a short flip
 * tween and swaps the background. setOk toggles the finished mark. Awake must fill the colour and
 * sprite tables before setType or setChoose run, and SloteNum holds the row's index in the
 * controller's filtered list.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour {

    public UISprite backSprite;
    public UILabel labeltitle;
    public GameObject OkSprite;
    public GameObject ChooseSprite;
    public int SloteNum = 0;

    Color[] labelColorList;

    /// <summary>
    /// Indexes 0–2 are per-type backgrounds and 3–5 are their selected forms; the last three
    /// entries share one name.
    /// </summary>
    string[] springnameBack;

    int curType = 0;

	// Use this for initialization
    void Awake() { 
        labelColorList = new Color[4];

        labelColorList[0] = new Color(53.0f / 255.0f, 31.0f / 255.0f, 22.0f / 255.0f);
        labelColorList[1] = new Color(23.0f/255.0f,58.0f / 255.0f, 7.0f / 255.0f);
        labelColorList[2] = new Color(30.0f / 255.0f, 14.0f / 255.0f, 59.0f / 255.0f);
        labelColorList[3] = new Color(56.0f / 255.0f, 56.0f / 255.0f, 56.0f / 255.0f);

        springnameBack = new string[6];
        springnameBack[0] = "renwu010";
        springnameBack[1] = "renwu011"; 
        springnameBack[2] = "renwu012";
        springnameBack[3] = "renwu013"; 
        springnameBack[4] = "renwu013";
        springnameBack[5] = "renwu013";
    
    }
	void Update () {
	
	}

    public void setType(int t) {
        // t is 1-based and indexes a 4-entry colour table, so only 1–4 work here. Example: t = 2
        // uses labelColorList[1] and springnameBack[1].
        labeltitle.color = labelColorList[t - 1];
        backSprite.spriteName = springnameBack[t - 1];
        curType = t;
    }

    public void setChoose(bool flg) {
        ChooseSprite.SetActive(flg);
        if (flg)
        {
            // A new TweenRotation is added on each selection, turning the highlight from 90 to 0
            // degrees about Y over 0.3 seconds.
            TweenRotation rt = ChooseSprite.gameObject.AddComponent<TweenRotation>();
            rt.from = new Vector3(0, 90, 0);
            rt.to = new Vector3(0, 0, 0);
            rt.duration = 0.3f;
            backSprite.spriteName = ChooseSpringName(backSprite.spriteName);
        }
        else {
            // After setType has run, curType restores the type's own background; otherwise
            // nomalSpringName reverses the selected mapping.
            backSprite.spriteName = curType > 0 ? springnameBack[curType - 1] : nomalSpringName(backSprite.spriteName);
        }

    }

    public void setOk(bool flg)
    {
        OkSprite.SetActive(flg);
    }


    /// <summary>
    /// Maps by table position: 0 → 5, 1 → 4, 2 → 3. Names found only at 3–5, or not in the table,
    /// fall through the loop and come back unchanged.
    /// </summary>
    string ChooseSpringName(string curName) {

        for (int i = 0; i < springnameBack.Length; i++) {
            if (curName == springnameBack[i])
            {
                switch (i)
                {
                    case 0:
                        return springnameBack[5];
                    case 1:
                        return springnameBack[4];
                    case 2:
                        return springnameBack[3];
                    default:
                        break;
                }

            }
        
        }

        return curName;
    }

    /// <summary>
    /// The first matching index wins. Since the name at 3 also sits at 4 and 5, a selected name
    /// always matches at 3 and returns springnameBack[2].
    /// </summary>
    string nomalSpringName(string curName)
    {

        for (int i = 0; i < springnameBack.Length; i++)
        {
            if (curName == springnameBack[i])
            {
                switch (i)
                {
                    case 3:
                        return springnameBack[2];
                    case 4:
                        return springnameBack[1];
                    case 5:
                        return springnameBack[0];
                    default:
                        break;
                }

            }

        }

        return curName;
    }
}
