/*
 * Repositions and rescales the UI object it is attached to, using a table keyed on the
 * GameObject's name and on the screen width read once at wake-up. Awake stores Screen.width and
 * calls _uiAdaptive, which switches on the name. Each case sets localPosition, localScale or both,
 * and only when the width is exactly 960 or 1136. Any other width, or a name with no case, leaves
 * the transform as the scene or prefab set it. Several names share the same numbers, and many
 * cases keep the current y and z so that only the horizontal offset moves.
 */
using UnityEngine;

public class UIAdaptive : MonoBehaviour 
{
	/// <summary>
	/// Screen width in pixels, captured in Awake; every branch compares it by exact equality, so a
	/// width such as 961 matches no case.
	/// </summary>
	private float width;
	/// <summary>
	/// Uniform scale presets that scale z as well, unlike the inline Vector3 scales further down,
	/// which keep z at 1.
	/// </summary>
	private Vector3 doubleScale = new Vector3(1.2f, 1.2f, 1.2f);
	private Vector3 sigleScale = new Vector3(1.1f, 1.1f, 1.1f);
	private Vector3 threeScale = new Vector3(1.3f, 1.3f, 1.3f);

	/// <summary>
	/// Runs once when the object is loaded, so the layout reflects the width at that moment; a
	/// later change of resolution is not reapplied.
	/// </summary>
	void Awake()
	{
		width = Screen.width;
		_uiAdaptive();
	}

	private void _uiAdaptive()
	{
		// Matching is on the exact, case-sensitive object name, so renaming an object in the scene
		// silently drops its adjustment.
		switch (gameObject.name)
		{
		case "StoreRight":
			if (width == 960)
			{
				// At 960 the store is reset to the parent's origin at scale 1.1; at 1136 it is
				// pushed right and down and scaled to 1.2.
				transform.localPosition = new Vector3(0, 0, 0);
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{	
				transform.localPosition = new Vector3(70, -20, 0);
				transform.localScale = doubleScale;
			}
			break;
		case "Red":
			if (width == 960)
			{
				// Red, Blue and Coins move by the same amounts: x becomes -110 at 960 and -280 at
				// 1136, with y and z kept from the current position.
				transform.localPosition = new Vector3(- 110, transform.localPosition.y, transform.localPosition.z);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(- 280, transform.localPosition.y, transform.localPosition.z);
			}
			break;
		case "Blue":
			if (width == 960)
			{
				transform.localPosition = new Vector3(- 110, transform.localPosition.y, transform.localPosition.z);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(- 280, transform.localPosition.y, transform.localPosition.z);
			}
			break;
		case "Coins":
			if (width == 960)
			{
				transform.localPosition = new Vector3(- 110, transform.localPosition.y, transform.localPosition.z);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(- 280, transform.localPosition.y, transform.localPosition.z);
			}
			break;
		case "ClosButton":
			if (width == 960)
			{
				// A fixed x of 1050 or 1250 puts the button further right on the wider screen;
				// HelpButton at the end of the switch uses the same pair.
				transform.localPosition = new Vector3(1050, transform.localPosition.y, transform.localPosition.z);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(1250, transform.localPosition.y, transform.localPosition.z);
			}
			break;
		case "EnhanceInfoPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-20, transform.localPosition.y, transform.localPosition.z);
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(40, transform.localPosition.y, transform.localPosition.z);
				transform.localScale = sigleScale;
			}
			break;
		case "StrengtheningDoor":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-40, transform.localPosition.y, transform.localPosition.z); 
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{					
				transform.localPosition = new Vector3(-100, transform.localPosition.y, transform.localPosition.z);
				transform.localScale = sigleScale;
			}
			break;
		case "TemplePanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-40, transform.localPosition.y, transform.localPosition.z);
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{				
				transform.localPosition = new Vector3(-100, transform.localPosition.y, transform.localPosition.z);
				transform.localScale = sigleScale;
			}
			break;
		case "MemberBGPanel":
			if (width == 960)
			{
				// Both position and scale are replaced here, and at 1136 the larger 1.3 preset is
				// used instead of 1.1.
				transform.localPosition = new Vector3(0, -645, 0);
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(0, -625, 0);
				transform.localScale = threeScale;
			}
			break;
		case "SwapPanel":
			if (width == 960)
			{
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{
				transform.localScale = threeScale;
			}
			break;
		case "LeaderInfoPanel":
			if (width == 960)
			{
				// The three info panels share one layout, which also replaces their z with -1100
				// rather than changing only x and y.
				transform.localPosition = new Vector3(-650, 80, -1100);
				transform.localScale = doubleScale; 
			}
			else if (width == 1136)
			{		
				transform.localPosition = new Vector3(-720, 80, -1100);
				transform.localScale = threeScale;
			}
			break;
		case "PrincessInfoPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-650, 80, -1100);
				transform.localScale = doubleScale; 
			}
			else if (width == 1136)
			{		
				transform.localPosition = new Vector3(-720, 80, -1100);
				transform.localScale = threeScale;
			}
			break;
		case "MemberInfoPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-650, 80, -1100);
				transform.localScale = doubleScale; 
			}
			else if (width == 1136)
			{		
				transform.localPosition = new Vector3(-720, 80, -1100);
				transform.localScale = threeScale;
			}
			break;
		case "Modle":
			if (width == 960)
			{
				transform.localPosition = new Vector3(500, -340, -500);
				transform.localScale = sigleScale;
			}
			else if (width == 1136)
			{				
				transform.localPosition = new Vector3(550, -340, -500);
				transform.localScale = sigleScale;
			}
			break;
		case "MaterialSettleMent":
			// These cases only scale, and they apply the same preset at both supported widths;
			// other widths keep the prefab scale.
			if (width == 960 || width == 1136)
				transform.localScale = sigleScale;
			break;
		case "ChestSettlement":
			if (width == 960 || width == 1136)
				transform.localScale = sigleScale;
			break;
		case "hongren":
			if (width == 960 || width == 1136)
				transform.localScale = doubleScale;
			break;
		case "lanren":
			if (width == 960 || width == 1136)
				transform.localScale = doubleScale;
			break;
		case "ArenaResultPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(315, -530, 0);
				// The inline scale leaves z at 1, so only x and y grow by 1.25.
				transform.localScale = new Vector3(1.25f, 1.25f, 1);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(400, -580, 0);
				transform.localScale = new Vector3(1.25f, 1.25f, 1);
			}
			break;
		case "ArenaTeamPanel":
			if (width == 960)
			{
				// At 960 the scale is set before the position and at 1136 after it; the order has
				// no effect, because the two properties are independent.
				transform.localScale = new Vector3(1.15f, 1.15f, 1);	
				transform.localPosition = new Vector3(350, 200, 0);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(420, 170, 0);
				transform.localScale = new Vector3(1.25f, 1.25f, 1);	
			}

			break;
		case "PlayerPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-795, 200, -1000);
				transform.localScale = new Vector3(1.15f, 1.15f, 1);	
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(-880, 170, -1000);
				transform.localScale = new Vector3(1.25f, 1.25f, 1);	
			}
			break;
		case "HelpButton":	
			if (width == 960)
			{
				transform.localPosition = new Vector3(1050,transform.localPosition.y  , transform.localPosition.z );
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(1250,transform.localPosition.y , transform.localPosition.z );
			}
			break;
		}
	}
}
