/*
 * Static helpers that read the shared player collections held in PlayerClass to report free bag
 * space, find VIP tiers, equipment, items and roles, and mark tutorial steps as done in
 * PlayerPrefs. Each lookup is a linear scan that stops at the first match. When nothing matches, a
 * lookup returns a newly constructed value, never null, so callers have to inspect its fields.
 * SetPlayerTutorialState builds on GetRoleById and on the stage history count, so its result
 * depends on those collections being current when it is called. It keys every flag it writes by
 * PlayerClass.Global_UserId.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Has no state of its own; every method is static and works on PlayerClass's static lists.
/// </summary>
public class PlayerFunctionClass
{
	public PlayerFunctionClass ()
	{
	}
	
	/// <summary>
	/// Starts from the configured default capacity plus Global_Bag_Append. It then takes one slot
	/// for each equipment row whose used_status is "0", one for each item and one for each bonus
	/// entry. Equipment with any other used_status takes no slot. The result goes below zero when
	/// the lists hold more than the capacity. Example: 20 + 5 = 25, minus 3 such equipment rows, 4
	/// items and 2 bonuses, gives 16.
	/// </summary>
	public static int GetBagSpaceCount( )
	{
		int rs = PlayerClass.Global_Config_User_Default_Bag_Space + PlayerClass.Global_Bag_Append;			
		foreach( StructPlayerEquipmentList row in PlayerClass.Global_EquipmentList ){
			if( row.used_status == "0" ){
				rs -= 1;
			}
		}
		rs -= PlayerClass.Global_ItemList.Count;
		rs -= PlayerClass.Global_BonusList.Count;				
		return rs ;
	}
	
	/// <summary>
	/// Returns the first tier whose level equals vip_level. If none matches, the freshly
	/// constructed StructVIP comes back unchanged.
	/// </summary>
	public static StructVIP GetVipByLevel( int vip_level )
	{
		StructVIP VIP = new StructVIP( );
		SysFunctionClass.TORVEFEN( " $$$$$$$ " );
		foreach( StructVIP row in PlayerClass.Global_VIPList ){
			// Runs once per row scanned, before the level test, so it fires for every tier up to
			// and including the match.
			SysFunctionClass.TORVEFEN( " $$$$$$$ " + row.rmb_cost );
			if( row.level == vip_level ){
				VIP = row;
				break;
			}
		}		
		return VIP;
	}

	/// <summary>
	/// Matches on equipment_id, whereas GetEquipmentBySid matches on id. If several rows share an
	/// equipment_id, only the first in list order is returned.
	/// </summary>
	public static StructPlayerEquipmentList GetEquipmentById( string equipId )
	{
		StructPlayerEquipmentList equip = new StructPlayerEquipmentList( );
		foreach( StructPlayerEquipmentList row in PlayerClass.Global_EquipmentList ){
			if( row.equipment_id == equipId ){
				equip = row;
				break;		
			}
		}
		return equip;
	}

	public static StructPlayerEquipmentList GetEquipmentBySid( string equipSid )
	{
		StructPlayerEquipmentList equip = new StructPlayerEquipmentList( );
		foreach( StructPlayerEquipmentList row in PlayerClass.Global_EquipmentList ){
			if( row.id == equipSid ){
				equip = row;
				break;		
			}
		}
		return equip;
	}
	
	/// <summary>
	/// Collects rows whose used_status equals usedRoleId. It reads the player's own list when self
	/// is true and Global_OpponentEquipmentList otherwise. The scan stops at two matches for any
	/// usedRoleId other than "1" and at three for "1". Example: with four matching rows and
	/// usedRoleId "1001", only the first two are returned.
	/// </summary>
	public static List<StructPlayerEquipmentList> GetEquipmentByUsedRoleId( string usedRoleId, bool self = true )
	{
		List<StructPlayerEquipmentList> equip = new List<StructPlayerEquipmentList>( );
		if( self == true ){
			foreach( StructPlayerEquipmentList row in PlayerClass.Global_EquipmentList ){
				if( row.used_status == usedRoleId ){
					equip.Add( row );
					// For any id other than "1", this stops at two, so the three-match check below
					// only ever applies to "1".
					if( usedRoleId != "1" && equip.Count >= 2 ){
						break;
					}
					if( equip.Count >= 3 ){
						break;
					}
				}
			}
		}else{
			foreach( StructPlayerEquipmentList row in PlayerClass.Global_OpponentEquipmentList ){
				if( row.used_status == usedRoleId ){
					equip.Add( row );
					if( usedRoleId != "1" && equip.Count >= 2 ){
						break;
					}
					if( equip.Count >= 3 ){
						break;
					}
				}
			}
		}
		return equip;
	}
	
	/// <summary>
	/// Returns true at the first row with this item_id; an empty Global_ItemList gives false.
	/// </summary>
	public static bool CheckHasItem( string itemId )
	{
		foreach( StructPlayerItemList row in PlayerClass.Global_ItemList ){
			if( row.item_id == itemId ){
				return true;					
			}
		}		
		return false;
	}
	
	public static bool CheckHasEquipment( string equipId )
	{
		foreach( StructPlayerEquipmentList row in PlayerClass.Global_EquipmentList ){	
			if( row.equipment_id == equipId ){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A row counts only if both role_id and is_leader match. With the default false, a row whose
	/// is_leader is true is skipped even when its role_id matches.
	/// </summary>
	public static StructPlayerTeamMember GetRoleDetailById( string roleId, bool isLeader = false )
	{
		StructPlayerTeamMember role = new StructPlayerTeamMember();
		foreach( StructPlayerTeamMember row in PlayerClass.Global_RoleDetailList ){
			if( row.role_id == roleId && row.is_leader == isLeader ){
				role = row;
				break;
			}
		}				
		return role;	
	}
	
	/// <summary>
	/// SetPlayerTutorialState parses role_level, atk_order and current_skill_level from this result
	/// with int.Parse, which throws unless those strings hold an integer.
	/// </summary>
	public static StructPlayerRoleList GetRoleById( string roleId )
	{
		StructPlayerRoleList role = new StructPlayerRoleList();
		foreach( StructPlayerRoleList row in PlayerClass.Global_RoleList ){
			if( row.role_id == roleId ){
				role = row;
				break;
			}						
		}
		return role;
	}
	
	/// <summary>
	/// Marks tutorial steps by writing 1 to keys made of the user id, "H" and a step number, e.g.
	/// the id followed by "H12". The stage history count sets how many leading steps are marked: 4
	/// for one entry, 14 for two, 25 for three or four, 28 for five, 31 for six, and so on up to 47
	/// for 21 or more. Some branches then mark a few more steps based on roles, equipment or coins.
	/// </summary>
	public static void SetPlayerTutorialState()
	{
		int historyCount = PlayerClass.Global_StageHistory.Count;
		// Written on every call, whatever the history count; this key puts the user id after the
		// prefix, unlike the "H" keys.
		PlayerPrefs.SetInt("comic_Comic_step1" + PlayerClass.Global_UserId, 1);	//跳过刚开始剧情
		if( historyCount == 1 ){ //一关未过
			for( int i = 1 ; i <= 4 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			
			// Steps 5 to 7 need role "1001" at any level other than 1, and step 8 needs the same
			// of role "1004".
			if( int.Parse(GetRoleById( "1001" ).role_level) != 1 ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H5", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H6", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H7", 1 );	
				if( int.Parse(GetRoleById( "1004" ).role_level) != 1 ){
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H8", 1 );	
					// Steps 9 to 11 need some weapon with used_status 1 and experience above zero;
					// the first such weapon ends the scan.
					foreach( StructPlayerEquipmentList row in PlayerClass.Global_allWeaponList ){
						if( int.Parse( row.used_status ) == 1 && int.Parse( row.current_equipment_exp ) > 0 ){
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H9", 1 );	
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H10", 1 );	
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H11", 1 );	
							break;
						}
					}
				}
			}
		}else if( historyCount == 2 ){	//二关未过
			for( int i = 1 ; i <= 14 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			// Step 15 is set here when exactly one bonus entry exists, and also by the scan below
			// when equipment "34002" is present.
			if( PlayerClass.Global_BonusList.Count == 1 ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H15", 1 );	
			}
			// Only the first row with equipment_id "34002" is examined. Having it marks steps 15
			// to 17, and a used_status of 1 adds 18. On top of that, a level other than 1 adds 19
			// to 24; otherwise, experience above zero adds 19 to 22.
			foreach( StructPlayerEquipmentList row in PlayerClass.Global_allWeaponList ){
				if( row.equipment_id == "34002" ){
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H15", 1 );	
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H16", 1 );		
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H17", 1 );		
					if( int.Parse(row.used_status) == 1 ){
						PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H18", 1 );
						if( int.Parse(row.equipment_level) != 1 ){
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H17", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H18", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H19", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H20", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H21", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H22", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H23", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H24", 1 );						
						}else if( int.Parse(row.current_equipment_exp) > 0 ){
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H17", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H18", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H19", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H20", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H21", 1 );						
							PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H22", 1 );						
						}
					}
					break;
				}
			}
		}else if( historyCount == 3 ){
			// Three and four entries share a base of 25 steps; with four, a weapon whose
			// used_status is "1001" also marks 26 and 27.
			for( int i = 1 ; i <= 25 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}		
		}else if( historyCount == 4 ){
			for( int i = 1 ; i <= 25 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}		
			foreach( StructPlayerEquipmentList row in PlayerClass.Global_allWeaponList ){
				// Compared as a string here, so no parse can throw, unlike the int.Parse tests in
				// the other branches.
				if( row.used_status == "1001"){
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H26", 1 );	
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H27", 1 );
					break;
				}
			}
		}else if( historyCount == 5 ){	//需要招兵
			for( int i = 1 ; i <= 28 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			// Steps 29 to 31 need role "1002" to have an atk_order below 5.
			if( int.Parse(GetRoleById( "1002" ).atk_order ) < 5 ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H29", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H30", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H31", 1 );		
			}
			// From five entries on, every branch also sets these comic and soldier keys, with the
			// user id after the prefix.
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount == 6 ){
			for( int i = 1 ; i <= 31 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			// Steps 32 and 33 need role "1001" above skill level 1. After that, any owned
			// equipment with three or more stars marks 34 to 36. Without such equipment, 50 or
			// more red coins marks only 34.
			if( int.Parse(GetRoleById("1001").current_skill_level) > 1 ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H32", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H33", 1 );	
				bool isTrue = false;	//只进行一个判断
				foreach( StructPlayerEquipmentList row in PlayerClass.Global_EquipmentList ){
					if( int.Parse(row.equipment_star) >= 3 ){
						isTrue = true;
						PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H34", 1 );						
						PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H35", 1 );						
						PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H36", 1 );
						break;
					}
				}
				if( isTrue == false && PlayerClass.Global_RedCoins >= 50 ){
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H34", 1 );
				}
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 12 ){
			for( int i = 1 ; i <= 36 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 14 ){
			for( int i = 1 ; i <= 37 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 15 ){
			for( int i = 1 ; i <= 38 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 16 ){
			for( int i = 1 ; i <= 39 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 17 ){
			for( int i = 1 ; i <= 40 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			// Follows the five-entry pattern with role "1003" and steps 41 to 44, and adds the
			// stage-17 comic and "1003" soldier keys.
			if( int.Parse(GetRoleById( "1003" ).atk_order ) < 5 ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H41", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H42", 1 );	
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H43", 1 );		
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H44", 1 );		
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "comic_Comic_stage17"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1003"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 18 ){
			for( int i = 1 ; i <= 44 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "comic_Comic_stage17"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1003"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 19 ){
			for( int i = 1 ; i <= 45 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "comic_Comic_stage17"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1003"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount <= 20 ){
			for( int i = 1 ; i <= 46 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "comic_Comic_stage17"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1003"+PlayerClass.Global_UserId, 1 );
		}else if( historyCount >= 21 ){
			for( int i = 1 ; i <= 47 ; i ++ ){
				PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H" + i.ToString(), 1 );
			}			
			PlayerPrefs.SetInt( "comic_Comic_stage5"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "comic_Comic_stage17"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1002"+PlayerClass.Global_UserId, 1 );
			PlayerPrefs.SetInt( "GetSoldier1003"+PlayerClass.Global_UserId, 1 );
		}		
	}
}


/// <summary>
/// Holds no members, and its constructor does nothing.
/// </summary>
public class PlayerStructClass
{
	public PlayerStructClass ()
	{
	}
}
