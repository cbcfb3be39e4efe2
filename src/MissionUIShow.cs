/*
 * Drives one stage button on the level map: Awake finds its star sprites, clean button, number
 * label and background texture by name among its descendants. Show and NoShow then compute the
 * stage id from the current field and the label's number, look the stage up, and choose sprites
 * for boss, type-"2" and ordinary stages. Show also lights stars from starLight and decides
 * whether the clean button appears; NoShow draws the stage with different art and hides the
 * number, stars and clean button.
 */
using System;
using UnityEngine;

public class MissionUIShow : MonoBehaviour
{
	/// <summary>
	/// Clean button, found in Awake by a name containing "btnClean".
	/// </summary>
	Transform saoDang;
	public Transform font;
	public Transform tex;
	
	Transform[] stars = new Transform[3]; 
	/// <summary>
	/// One entry per star; a value above zero lights the matching element of stars.
	/// </summary>
	public int[] starLight = new int[3]; 
	
	void Awake()
	{
		// Matches by substring and includes this object itself; the else-if order means a name
		// containing "stars" is never tested for "btnClean", "font" or "tex".
		foreach(Transform io in transform.GetComponentsInChildren<Transform>())
		{
			if(io.name.Contains("stars"))
			{
				foreach(Transform star in io.GetComponentsInChildren<Transform>())
				{
					if(star.name.Contains("star1"))
					{
						stars[0] = star;
					}
					else if(star.name.Contains("star2"))
					{
						stars[1] = star;
					}
					else if(star.name.Contains("star3"))
					{
						stars[2] = star;
					}
				}
			}
			
			else if(io.name.Contains("btnClean"))
			{
				saoDang = io;
			}
			else if(io.name.Contains("font"))
			{
				font = io;
				// Raised by one so the number label draws above sibling widgets.
				font.GetComponent<UILabel>().depth += 1;
			}
			else if(io.name.Contains("tex"))
			{
				tex = io;
			}
		}
				
	}
	
	
	void Start()
	{
	}
	
	void Show(bool openSaoDang)
	{
		// Fields hold 35 stages each from base 1000; for field 2 and label "7", 1000 + 1*35 + 7 =
		// 1042.
		int stageId = 1000 + (UISelectWorld.currentFieldNum-1) * 35 + int.Parse(font.GetComponent<UILabel>().text); 
        int bossStage = 0;
		if(SysFunctionClass.GetStageSimpleById(stageId.ToString()).is_boss == "1")
		{
            string bossSprite = string.Empty;
            // Fields outside 1 to 4 leave bossSprite empty.
            switch (UISelectWorld.currentFieldNum)
            {
                case 1:bossSprite = "xuanguan047";
                    break;
                case 2: bossSprite = "xuanguan049";
                    break;
                case 3: bossSprite = "xuanguan051";
                    break;
                case 4: bossSprite = "xuanguan055";
                    break;
            }
            // bossStage is 1 for a boss, 2 for stage type "2" and 0 otherwise; it picks the unlit
            // star sprite below.
            bossStage = 1;
			font.GetComponent<UILabel>().depth = 2;
            tex.GetComponent<UISprite>().spriteName = bossSprite;
		}
		else if(SysFunctionClass.GetStageSimpleById(stageId.ToString()).stage_type == "2")
		{
			font.GetComponent<UILabel>().color =  new Color(6f/255f,39f/255f,9f/255f,1);
            tex.GetComponent<UISprite>().spriteName = "xuanguan045";
            bossStage = 2;
		}
		else
		{
            tex.GetComponent<UISprite>().spriteName = "xuanguan014";
		}
		
		font.gameObject.SetActive(true);
		stars[0].parent.gameObject.SetActive(true);
		// Pairs starLight[i] with stars[i]; on an ordinary stage an unlit star keeps its current
		// sprite.
		for(int i = 0; i<starLight.Length; i++)
		{
			if(starLight[i] > 0)
			{
				stars[i].GetComponent<UISprite>().spriteName = "xuanguan061";
                // Any lit star shrinks the label to 0.45 and lifts it 10 units.
                font.transform.localScale = Vector3.one * 0.45f;
                font.transform.localPosition = Vector3.up * 10;
			}
            else
            {
                if (bossStage == 1)
                {
                    stars[i].GetComponent<UISprite>().spriteName = "xuanguan062";
                }
                else if (bossStage == 2)
                {
                    stars[i].GetComponent<UISprite>().spriteName = "xuanguan063";
                }
            }
            
		}
		// An unlit first star counts as an uncleared stage: an effect is requested from the level
		// screen and the stars and clean button are hidden.
		if(stars[0].GetComponent<UISprite>().spriteName != "xuanguan061")
		{
			GameObject.Find("selectlevel(Clone)").SendMessage("AddEffect",gameObject);
			stars[0].parent.gameObject.SetActive(false);
			saoDang.gameObject.SetActive(false);
		}
		else
		{
			if(openSaoDang)
			{
				// The clean button appears only when all three stars are lit and openSaoDang is
				// true.
				if(stars[0].GetComponent<UISprite>().spriteName == "xuanguan061" && stars[1].GetComponent<UISprite>().spriteName == "xuanguan061" && stars[2].GetComponent<UISprite>().spriteName == "xuanguan061")
				{
					saoDang.gameObject.SetActive(true);
					// The image button is swapped for a scale-on-press button.
					GameObject.Destroy(saoDang.GetComponent<UIImageButton>());
                    saoDang.gameObject.AddComponent<UIButtonScale>();
				}
				else
				{
					saoDang.gameObject.SetActive(false);
				}
			}
			else
			{
				saoDang.gameObject.SetActive(false);
			}
		}
	}
	
	void NoShow()
	{
        if (UISelectWorld.currentFieldNum == 0)
        {
            // A field number of 0 is written back as 1, so later readers of the static also see 1.
            UISelectWorld.currentFieldNum = 1;
        }
		int stageId = 1000 + (UISelectWorld.currentFieldNum-1) * 35 + int.Parse(font.GetComponent<UILabel>().text); 
		if(SysFunctionClass.GetStageSimpleById(stageId.ToString()).is_boss == "1")
		{
		    string bossSprite = string.Empty;
            switch (UISelectWorld.currentFieldNum)
            {
                case 1:bossSprite = "xuanguan046";
                    break;
                case 2: bossSprite = "xuanguan048";
                    break;
                case 3: bossSprite = "xuanguan050";
                    break;
                case 4: bossSprite = "xuanguan054";
                    break;
            }
            tex.GetComponent<UISprite>().spriteName = bossSprite;
        }
		else
		{
            tex.GetComponent<UISprite>().spriteName = "xuanguan015";
		}
		font.gameObject.SetActive(false);
		saoDang.gameObject.SetActive(false);
		stars[0].parent.gameObject.SetActive(false);
	}
}
