/*
 * Drives an Animator's integer "state" parameter for a display model. In normal mode it sets state
 * 1 after an idle wait, then returns to 0 once the skilldown state plays. celebrate (3) and run
 * (4) switch to a special mode that pauses the timer until the PublicWin state is reached or stop
 * is called.
 */
using UnityEngine;

public class modelSkillController : MonoBehaviour {

	
	public Animator myAm;
	
	float cutTime=0f;
	
	float toStateTime=10f;
	
	bool unNomal=false;
	
	
	
	// Use this for initialization
	void Start () {
		// Each model waits a random 8.1 to 25 seconds between skills. Later waits reuse this same
		// value.
		toStateTime=Random.Range(8.1f,25f);		
	}
	
	// Update is called once per frame
	void Update () {
		if(!unNomal)
		{
			if(cutTime>toStateTime)
			{
				cutTime=0f;
				doSkill();
			}
		
			cutTime+=Time.deltaTime;
			if(myAm!=null)
			{
				if(myAm.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.skilldown") )
				{
					myAm.SetInteger("state",0);
				}
			}
		}
		else
		{
			if(myAm.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.PublicWin") )
			{
				Debug.Log("find win  !!!!!");
				myAm.SetInteger("state",0);
				unNomal=false;
			}
		}
		
	}
	
	void doSkill()
	{
		myAm.SetInteger("state",1);
	}
	
	
	
	public void toClapHand()
	{
		unNomal=true;
		celebrate();
	}
	
	
	public void stop()
	{
		myAm.SetInteger("state",0);
		unNomal=false;
	}
	
	
	
	public void celebrate()
	{
		Debug.Log("-------------celebrate--------------");
		unNomal=true;
		Debug.Log("-------------celebrate-------------- : "+unNomal);
		myAm.SetInteger("state",3);	
	}
	
	public void run()
	{
		unNomal=true;
		myAm.SetInteger("state",4);	
	}
	
	
}
