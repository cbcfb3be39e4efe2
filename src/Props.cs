/*
 * Pickups that a soldier, or a skill carrying info, collects by entering their trigger. The prop's
 * tag picks the effect: Sweet or Heart calls the Soldiers component, and Coin spawns a number
 * popup, adds a global coin and notifies the GameManager. After that the prop plays its clip and
 * destroys itself. Props flagged Eat ignore triggers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Props : MonoBehaviour {
	public string Type;
	public bool Eat;
	private GameManager manager;
	private GameObject numberSet;
	public AudioClip Clip;
	private static Dictionary<string,int> lv=null;
	private static Dictionary<string,int> lvNumber=null;
	void Awake(){
		numberSet=Resources.Load("Prefabs/Shenlizhong/Stage/SpriteInformation/NumberSet") as GameObject;
		manager=GameManager.Instance;
	}
	void Start(){
		if(!Eat){
			gameObject.collider.isTrigger=true;
		}
		switch(tag){
		case "Sweet":
		break;
		case "Heart":
		break;
		}
	}
	/// <summary>
	/// The popup spawns with a -30 z offset and floats upward. This method destroys the prop only
	/// if Eat is already set; when OnTriggerEnter calls it, Eat is still false, so OnTriggerEnter's
	/// own Destroy removes the prop.
	/// </summary>
	void _dropCoin(){
		GameObject o=Instantiate(numberSet,transform.position+new Vector3(0,0,-30),Quaternion.identity) as GameObject;
		Number number=o.GetComponent<Number>();
		number.coin=true;
		number.SetUp(FeedbackClass.Global_CrownToCoinProportion.ToString(),3,false);
		number.rigidbody.velocity=new Vector3(0f,5f,0f);
		FeedbackClass.Global_Coin+=1;
		manager.UpdateDrop();
		if(Eat){
			if(Clip!=null){
				SysFunctionClass.PlayClipAtPoint(Clip,transform.position);
			}
			Destroy(this.gameObject);
		}
	}
	void OnTriggerEnter(Collider c){
		// Eat also blocks repeat triggers that arrive before Destroy takes effect at the end of
		// the frame.
		if(Eat){
			return;
		}
		if(c.transform.root.tag=="Soldiers"||c.transform.root.tag=="Skill"){
			Soldiers soldiers;
			if(c.transform.root.tag=="Soldiers"){
				soldiers=c.transform.root.GetComponent<Soldiers>();
			}
			else{
				// A skill without info leaves the prop in place to be collected later.
				if(c.gameObject.GetComponent<Skill>().info==null){
					return;
				}
				soldiers=c.gameObject.GetComponent<Skill>().info.gameObject.GetComponent<Soldiers>();
			}
			if(soldiers==null){
				return;
			}
			switch(tag){
			case "Sweet":
				soldiers.EatSweet();
			break;
			case "Coin":
				_dropCoin();//掉金币
			break;
			case "Heart":
				soldiers.EatHeart(1f);
				break;
			}
			// Set before Destroy so that any further contact in this frame is ignored.
			Eat=true;
			SysFunctionClass.PlayClipAtPoint(Clip,transform.position);
			Destroy(this.gameObject);
		}
	}
}
