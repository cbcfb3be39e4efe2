/*
 * Shows one category icon whose sprite depends on a numeric type and on whether the icon is
 * selected. Assigning setChoose re-picks the sprite from the current type, but assigning SetType
 * does not. The type must therefore be set before setChoose for it to take effect.
 */
using UnityEngine;

public class fenleiIconItem : MonoBehaviour {
	
	
	public UISprite icon;
	
	int mytype=0;
	
	public int SetType
	{
		get{
			return mytype;
		}
		set{
			mytype=value;
		}
	}
	
	
	bool chooseflg=false;
	public bool setChoose
	{
		get{
			return chooseflg;
		}
		set{
			chooseflg=value;
			initType();
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// While the icon is parented under an object named FLButton, any scale other than 1 on x
		// is reset to one, every frame.
		if(transform.parent.gameObject.name=="FLButton")
		{
			if(transform.localScale.x!=1)
			{
				transform.localScale=Vector3.one;
			}
				
		}
	}
	
	void initType()
	{
		if(chooseflg)
		{
			icon.spriteName=clickstring();
		}
		else
		{
			icon.spriteName=nomalstring();
		}
	}
	
	string nomalstring()
	{
		// The default matches type 1, so unlisted types show type 1's sprite. clickstring follows
		// the same pattern.
		string rstring="beibao019";
		switch(mytype)
		{
		case 1:
			rstring="beibao019";
			break;
		case 2:
			rstring="beibao021";
			break;
		case 3:
			rstring="beibao022";
			break;
		case 4:
			rstring="beibao024";
			break;
		case 5:
			rstring="beibao020";
			break;
		case 6:
			rstring="beibao026";
			break;
		case 7:
			rstring="beibao025";
			break;
		case 8:
			rstring="beibao023";
			break;
		case 98:
			rstring="beibao028";
			break;
		case 99:
			rstring="beibao027";
			break;
			
		case 200:
			rstring="beibao099";
			break;
		}
		return rstring;
	}
	
	string clickstring()
	{
		string rstring="beibao030";
		switch(mytype)
		{
		case 1:
			rstring="beibao030";
			break;
		case 2:
			rstring="beibao032";
			break;
		case 3:
			rstring="beibao033";
			break;
			
		case 4:
			rstring="beibao034";
			break;
		case 5:
			rstring="beibao031";
			break;
		case 6:
			rstring="beibao037";
			break;
		case 7:
			rstring="beibao036";
			break;
		case 8:
			rstring="beibao035";
			break;
		case 98:
			rstring="beibao039";
			break;
		case 99:
			rstring="beibao038";
			break;
		
		case 200:
			rstring="beibao098";
			break;
		}
		return rstring;
	}
}
