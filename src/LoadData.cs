/*
 * Turns server JSON arrays and objects into the static player, opponent and configuration state
 * held in PlayerClass, SysConfigClass and UIClass. Most loaders clear a target collection and
 * rebuild it from positional array entries, copying each field as a string by index. A few merge
 * into what is already there instead: LoadEquipment in its default mode, LoadAddItem,
 * AddActivityBag, and the role-table and mountain-cost loaders. Team stats are derived rather than
 * copied: InitTeamProperty rebuilds member entries from Global_RoleList and per-role equipment
 * lookups, then calls UpdateCaptainSkill to put the captain at the front, so roles and equipment
 * must be loaded before it runs. Numbers are parsed with int.Parse or float.Parse, so one
 * malformed value throws partway through a load and leaves earlier assignments in place.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Every member is static and writes into shared global lists and fields, so a load from any caller
/// replaces or extends what every other screen reads.
/// </summary>
public class LoadData
{
	/***********************
	basic:

	basic[0] - Player UserId
	basic[1] - 绑定
	basic[2] - 玩家昵称
	basic[3] - 红币数量
	basic[4] - 白币数量
	basic[5] - 金币数量
	basic[6] - 体力值
	basic[7] - 队长id
	basic[8] - 等级
	basic[9] - 经验值
	basic[10] - 攻击力
	basic[11] - HP
	basic[12] - 体力自动恢复时间
	basic[13] - 武魂值
	basic[14] - 竞技场积分
	basic[15] - 服务器时间
	basic[16] - 系统邮件数量
	basic[17] - 任务数量
	basic[18] - 背包空间
	basic[19] - 武器碎片
	basic[20] - 饰品碎片
	basic[21] - 战袍碎片
	basic[22] - userVip
	Composition:

	User Level Property:

	1, player_level              玩家等级
	2, player_balance_goal        当前等级经验值
	3, player_next_balance_goal    下一个等级经验值

	Battle:(public battle and arena battle)

	1, battle_player_damage_addition    玩家伤害
	2, battle_player_hp_addition        玩家HP加成
	3, battle_opponent_damage_addtion    NPC伤害加成
	4, battle_opponent_hp_addition        NPC HP加成
	5, battle_opponent_hp_extra_addition    NPC HP额外加成

	Auto_Supplements:

	1, energy          体力
	2, recover_time      体力恢复时间
	3, gold          金币
	*/

	private static System.Comparison<StructPlayerEquipmentList> SortEquip;

	//LoadBasic
	public static Object LoadBasic (JSONArray json)
	{
		// Expects the basic array laid out as in the header block, with at least 23 entries.
		// Entries 3 through 22 must be integer strings. If one of them fails int.Parse, the
		// globals assigned before it keep their new values and the rest keep their old ones.
		SysFunctionClass.TORVEFEN("basic  <<<<<<<<<    " + json.ToString());
		// The user id is written to PlayerPrefs only when no "userid" key exists yet, so a later
		// basic payload never overwrites the stored id, even if its entry 0 differs.
		if (!PlayerPrefs.HasKey("userid"))
		{
			PlayerPrefs.SetString("userid",json[0].Str);
		}
		// The bind state depends only on whether entry 1 is non-empty: any text at all counts as
		// bound, while an empty or null string counts as unbound. The flag is mirrored into
		// PlayerPrefs as 1 or 0.
		if (!string.IsNullOrEmpty(json[1].Str))
		{
			PlayerClass.Global_BindState = 1;//绑定
			PlayerPrefs.SetInt ("bind_Station", 1);
		}
		else
		{
			PlayerClass.Global_BindState = 0;//未绑定
			PlayerPrefs.SetInt ("bind_Station", 0);
		}
		Debug.Log ("user bing state :    "+PlayerClass.Global_BindState);
		// The whole array is also kept as JSON text, so other code can read fields that are not
		// unpacked into separate globals below.
		PlayerClass.Global_Basic = json.ToString ();
		PlayerClass.Global_UserId = json [0].Str;
		PlayerClass.Global_Nickname = json [2].Str;
		PlayerClass.Global_RedCoins = int.Parse (json [3].Str);
		PlayerClass.Global_WhiteCoins = int.Parse (json [4].Str);
		PlayerClass.Global_Gold = int.Parse (json [5].Str);
		PlayerClass.Global_Stamina = int.Parse (json [6].Str);
		PlayerClass.Global_CaptainId = int.Parse (json [7].Str);
		Debug.Log ("PlayerClass.Global_CaptainId           "+PlayerClass.Global_CaptainId.ToString());
		PlayerClass.Global_Level = int.Parse (json [8].Str);
		PlayerClass.Global_Exp = int.Parse (json [9].Str);
		PlayerClass.Global_Attack = int.Parse (json [10].Str);
		PlayerClass.Global_Hp = int.Parse (json [11].Str);
		// Entry 12 is kept as a raw integer here and then turned into an absolute deadline on the
		// Time.time clock further down.
		UIClass.EnergyChargeTime = int.Parse (json [12].Str);
		PlayerClass.Global_SoldierSoul = int.Parse (json [13].Str);
		PlayerClass.Global_ArenaScore = int.Parse (json [14].Str);
		PlayerClass.Global_ServerTimeHour = int.Parse (json [15].Str);
		PlayerClass.Global_MailNum = int.Parse (json [16].Str);
		PlayerClass.Global_TaskNum = int.Parse (json [17].Str);
		PlayerClass.Global_Bag_Append = int.Parse (json [18].Str);
		PlayerClass.Global_Weapon_Debris = int.Parse (json [19].Str);
		PlayerClass.Global_Ring_Debris = int.Parse (json [20].Str);
		PlayerClass.Global_Cloth_Debris = int.Parse (json [21].Str);
		PlayerClass.Global_UserVipLevel=int.Parse(json[22].Str);
		// The deadline adds the charge time to Time.time, the seconds since the game started. For
		// example, a charge time of 300 loaded at Time.time 12.5 gives a recharge time of 312.5.
		// It must come after EnergyChargeTime is set above, or the old value would be used.
		UIClass.EnergyRechargeTime = UIClass.EnergyChargeTime + Time.time;
		// Every basic load resets the four buff slots to 1, 1, 1 and 0, whatever they held before.
		PlayerClass.Global_Buff[0] = 1.0f;
		PlayerClass.Global_Buff[1] = 1.0f;
		PlayerClass.Global_Buff[2] = 1.0f;
		PlayerClass.Global_Buff[3] = 0.0f;
		// Always returns null; the return value carries no data.
		return null;
	}

	/// <summary>
	/// Removes the player's equipment entries whose per-player id (the id field, not equipment_id)
	/// equals each string in del_id. Ids that match nothing are ignored. Each id removes at most
	/// the first matching entry.
	/// </summary>
	public static void RemoveEquipment (JSONArray del_id)
	{
		foreach(JSONValue item in del_id)
		{
			foreach( StructPlayerEquipmentList temp in PlayerClass.Global_EquipmentList)
			{
				// Each requested id is compared with every entry in turn, so the cost grows with
				// the size of the request times the size of the equipment list.
				if(temp.id==item.Str)
				{
					PlayerClass.Global_EquipmentList.Remove(temp);
					// The break must follow Remove. Changing a List<T> during foreach makes the
					// next MoveNext throw InvalidOperationException, so the inner loop has to stop
					// right after removing.
					break;
				}
			}
		}
		// The equipment views are refreshed with category 1 after every call, even when nothing
		// was removed.
		EquipmentClass.UpdateCurrentObtainedEquiptment(1);
	}
	/***********************
	equipment:
	equipment[0] equipment id 装备ID
	equipment[1] equipment level 装备等级
	equipment[2] equipment extra exp 经验值
	equipment[3] amount 数量
	equipment[4] used status 是否装备
	equipment[5] id 人物装备独立ID
	equipment[6] model id 人物ID
	equipment[7] star 星级
	equipment[8] type 类型
	 ***********************/
	public static void LoadEquipment (JSONArray json)
	{
		// The one-argument overload always uses merge mode 1: it updates and appends without
		// clearing, then sorts, and does not rebuild team stats.
		LoadEquipment (json, 1);
	}
	/// <summary>
	/// Type 0 replaces the whole equipment list in the order received and does not sort it. Any
	/// type of 1 or more merges by the per-player id and then sorts. Type 2 also rebuilds team
	/// stats afterwards. A negative type changes nothing but still refreshes the view.
	/// </summary>
	public static void LoadEquipment (JSONArray json,int type)
	{
		SysFunctionClass.TORVEFEN( json.ToString() );
		//type==0: 情况本地装备列表，再添加做从服务器返回的值
		//type==1: 本地装备列表增加
		if (type == 0) {
			// Clearing first means type 0 must receive the player's full inventory. Anything left
			// out of the payload is lost locally.
			PlayerClass.Global_EquipmentList.Clear();
			
			foreach (JSONValue Object in json) {
				// Each element is turned back into text and parsed again as its own JSONArray. It
				// needs at least nine entries, or indexing fails.
				JSONArray e = JSONArray.Parse (Object.ToString ());
				var temp = new StructPlayerEquipmentList ();
				temp.equipment_id = e [0].Str;
				temp.equipment_level = e [1].Str;
				temp.current_equipment_exp = e [2].Str;
				temp.amount = e [3].Str;
				temp.used_status = e [4].Str;
				temp.id = e [5].Str;
				temp.model_id = e [6].Str;
				temp.equipment_star = e [7].Str;
				temp.type_id = e[8].Str;
				PlayerClass.Global_EquipmentList.Add (temp);
			}
		} else if (type >= 1) { 
			// New entries are gathered here and appended only after the loop. This way the inner
			// search scans only entries that existed before this call.
			List<StructPlayerEquipmentList> tempEquipList = new List<StructPlayerEquipmentList> ();
			
			foreach (JSONValue Object in json) {
				JSONArray e = JSONArray.Parse (Object.ToString ());
				var temp = new StructPlayerEquipmentList ();
				temp.equipment_id = e [0].Str;
				temp.equipment_level = e [1].Str;
				temp.current_equipment_exp = e [2].Str;
				temp.amount = e [3].Str;
				temp.used_status = e [4].Str;
				temp.id = e [5].Str;
				temp.model_id = e [6].Str;
				temp.equipment_star = e [7].Str;
				temp.type_id = e[8].Str;
				// Matching uses the per-player id from entry 5, not equipment_id. The same kind of
				// equipment owned twice has two distinct ids and is kept as two entries.
				bool isFound = false;
				for(int i=0;i<PlayerClass.Global_EquipmentList.Count;i++)
				{
					var inTemp=PlayerClass.Global_EquipmentList[i];
					if(inTemp.id==temp.id)
					{
						isFound=true;
						inTemp.equipment_id=temp.equipment_id;
						inTemp.equipment_level=temp.equipment_level;
						inTemp.current_equipment_exp=temp.current_equipment_exp;
						inTemp.amount=temp.amount;
						inTemp.used_status=temp.used_status;
						inTemp.model_id=temp.model_id;
						inTemp.equipment_star=temp.equipment_star;
						inTemp.type_id=temp.type_id;
						// The changed copy is written back by index. Because of this, the update
						// is stored whether the list holds structs or references.
						PlayerClass.Global_EquipmentList[i]=inTemp;
						break;
					}
				}
				// Because new entries are not searchable until after the loop, two rows in one
				// payload with the same unknown id are both appended, giving duplicates.
				if(!isFound)
				{
					tempEquipList.Add (temp);
				}
			}
			if(tempEquipList.Count>0)
			{
				PlayerClass.Global_EquipmentList.AddRange (tempEquipList);
			}
			// Sorting runs after every merge, so newly added items move from the end into star and
			// id order.
			sortUserEquipmentList ();
			
			// Only type 2 rebuilds team stats. Callers that change equipped items with type 1 must
			// call InitTeamProperty themselves if the team numbers need to change.
			if (type == 2)
			{
				InitTeamProperty ();
			}

		}
		// Both modes end by refreshing the equipment views with category 1.
		EquipmentClass.UpdateCurrentObtainedEquiptment(1);
	}
	//家宝内部排序
	public static void sortUserEquipmentList()
	{
		//用宝物星级作为主key排序，用宝物id作为副key排序

		PlayerClass.Global_EquipmentList.Sort( delegate(StructPlayerEquipmentList t, StructPlayerEquipmentList m)
		                                      {
			// Orders by equipment_star from high to low, then by equipment_id from low to high.
			// For example, (star 5, id 20), (star 3, id 1) and (star 5, id 10) sort to (5,10),
			// (5,20), (3,1). Both fields are parsed on every comparison, so any non-numeric star
			// or id throws FormatException from inside Sort.
			if( int.Parse(t.equipment_star) > int.Parse(m.equipment_star) )
				return -1;
			if( int.Parse(t.equipment_star) < int.Parse(m.equipment_star) )
				return 1;
			if( int.Parse(t.equipment_id) < int.Parse(m.equipment_id ) )
				return -1;
			if( int.Parse(t.equipment_id) > int.Parse(m.equipment_id ) )
				return 1;
			// Entries that tie on both keys return 0. List.Sort is not stable, so the relative
			// order of such entries after a sort is not fixed.
			return 0;
		} );
	}
	/***********************
	item:
	item[0] item id
	item[1] item amount
	 ***********************/
	public static void LoadItem (JSONArray  json)
	{
		// Replaces the whole item list with the payload, in the order given. Each element needs at
		// least two entries: id then amount.
		PlayerClass.Global_ItemList.Clear();
		
		foreach (JSONValue item in json) {
			JSONArray i = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerItemList ();
			temp.item_id = i [0].Str;
			temp.item_amount = i [1].Str;
			PlayerClass.Global_ItemList.Add (temp);
		}
		// Items refresh the views with category 2, while equipment uses category 1.
		EquipmentClass.UpdateCurrentObtainedEquiptment(2);
	}

	public static void LoadAddItem (JSONArray  json)
	{
		// Adds or replaces items one payload row at a time and never clears the list. Items not in
		// the payload stay as they were.
		foreach (JSONValue item in json) {
			JSONArray i = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerItemList ();
			temp.item_id = i [0].Str;
			temp.item_amount = i [1].Str;
			// An existing row with the same item_id is removed, and the break right after Remove
			// prevents the foreach from failing. Only the first match is removed.
			foreach(StructPlayerItemList iitem in PlayerClass.Global_ItemList)
			{
				if(iitem.item_id==temp.item_id)
				{
					PlayerClass.Global_ItemList.Remove(iitem);
					break;
				}
			}
			// The new row is always appended. An updated item therefore moves to the end of the
			// list, and its amount replaces the old one; it is not added to it.
			PlayerClass.Global_ItemList.Add (temp);
		}
		EquipmentClass.UpdateCurrentObtainedEquiptment(2);
	}
	/***********************
	role:
	role[0] role_id
	role[1] role_level
	role[2] role_value_added_level
	role[3] role_skill_current_level
	role[4] atk_order 出战位置
	 ***********************/
	public static Object LoadRole (JSONArray json,bool update=true)
	{
		// Replaces the whole role list. Each row needs five entries, and atk_order (entry 4) later
		// decides whether the role fights.
		PlayerClass.Global_RoleList.Clear();
		
		foreach (JSONValue item in json) {
			JSONArray r = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerRoleList ();
			temp.role_id = r [0].Str;
			temp.role_level = r [1].Str;
			temp.role_value_added_level = r [2].Str;
			temp.current_skill_level = r [3].Str;
			temp.atk_order = r [4].Str;
			PlayerClass.Global_RoleList.Add (temp);
		}//foreach
		// With update left at true, team stats are rebuilt at once. Passing false leaves
		// Global_TeamProperty out of step with the new roles until InitTeamProperty is called.
		if(update)
			InitTeamProperty();
		return null;
	}
	/*
	 * TeamProperty：
	 * [index] 0-5
	 * property -1:empty 0:ground -1:air
	 * atk: 攻击力 
	 * hp: HP
	 * weapon_id: 武器ID
	 * ring_id: 饰品ID
	 * equip_id: 装备ID
	 * equip_model_id: 装备三维模型ID
	 * skill_id: 技能ID
	 * skill_atk: 技能攻击力
	 * skill_level: 技能等级
	 */
	public static object InitTeamProperty ()
	{
		// Every derived list is cleared first, so the rebuild reflects only the current
		// Global_RoleList and equipment, with nothing left over from an earlier call.
		PlayerClass.Global_Team.Clear ();

		PlayerClass.Global_TeamProperty.Clear();
		PlayerClass.Global_RoleDetailList.Clear();
		// Resetting Global_CaptainInTeam to false makes UpdateCaptainSkill skip its RemoveAt(0) at
		// the end of this method, because the team list was just cleared and has no old leader to
		// drop.
		PlayerClass.Global_CaptainInTeam = false;
		PlayerClass.Global_FriendInTeam = false;
		
		//根据role id权限查table取得BUFF效果
		//根据武器id查table取得武器效果
		//根据饰品id查table取得饰品效果
		
		foreach (StructPlayerRoleList t in PlayerClass.Global_RoleList) {
			// One member entry is built for every role, whether or not it fights. Only the
			// placement step at the end of the loop tells the two apart.
			StructPlayerTeamMember temp=new StructPlayerTeamMember();
			
			temp.role_id = t.role_id;
			temp.is_leader = false;
			temp.atk_order=t.atk_order;
			temp.level=t.role_level;
			temp.add_level=t.role_value_added_level;
			// Base atk and hp come from the role's level table row. r.atk and r.hp must be integer
			// strings, because they are parsed when the totals are summed.
			StructRoleLevelProperty r = SysFunctionClass.GetRoleLevelProperty (t.role_id, t.role_level);
			SysFunctionClass.TORVEFEN("InitTeamProperty  "+t.role_id+t.role_level);
			//add role info
			StructRoleListStruct rdes=SysFunctionClass.GetRoleById(t.role_id);
			temp.role_property=rdes.property;
			temp.role_icon=rdes.icon;

			int atkAdd=0;
			int hpAdd=0;
			
			// The added-level bonus is looked up only when role_value_added_level is above 0.
			// Otherwise atkAdd and hpAdd stay 0.
			if(int.Parse(t.role_value_added_level)>0)
			{
				StructRoleLevelAdded ra=SysFunctionClass.GetRoleLevelAddProperty(t.role_id,t.role_level,t.role_value_added_level);
				
				atkAdd=int.Parse(ra.atk);
				hpAdd=int.Parse(ra.hp);
				
				
				SysFunctionClass.TORVEFEN(ra.role_id.ToString());
			}
			
			// The equipment list is fetched by role id with the flag set to true. The opponent
			// loader calls the same lookup with false.
			List<StructPlayerEquipmentList> e = PlayerFunctionClass.GetEquipmentByUsedRoleId (t.role_id,true);
			int weapon_addition = 0;
			int weapon_id = 0;
			int weapon_model_id = 0;
			int weapon_sid=0;
			
			int ring_addition = 0;
			int ring_id = 0;
			int ring_sid=0;
			
			int cloth_id = 0;
			int cloth_mod_id = 0;
			int cloth_sid=0;
			
			// If a role has more than one weapon, or more than one ring, each later one overwrites
			// the earlier one's ids and bonus. The last matching entry in the list wins.
			foreach (StructPlayerEquipmentList eq in e) {
				SysFunctionClass.TORVEFEN("eq   #####  "+eq.equipment_id);
				StructEquipmentListStruct equip = SysFunctionClass.GetEquipmentById (eq.equipment_id);
				
				// The catalogue type_id decides the slot: below 98 is treated as a weapon and
				// exactly 98 as a ring. Anything above 98 is skipped here, so team members never
				// get cloth values.
				if (int.Parse (equip.type_id) < 98) {
					weapon_id = int.Parse (eq.equipment_id);
					weapon_model_id = int.Parse (equip.model_id);
					weapon_sid = int.Parse (eq.id);
					
					StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
					weapon_addition = int.Parse (eqla.added);
				} else if (int.Parse (equip.type_id) == 98) {
					ring_id = int.Parse (eq.equipment_id);
					ring_sid=int.Parse(eq.id);
					
					StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
					ring_addition = int.Parse (eqla.added);
				}
			}
			// With no weapon, weapon_id stays 0. The displayed equip_id and equip_model_id then
			// fall back to the catalogue entry for the role's equipment_type_id, so a model is
			// still shown while weapon_id is "0".
			if(weapon_id==0)
			{
				StructEquipmentListStruct EquipByWeaponType=SysFunctionClass.GetEquipmentByTypeId(rdes.equipment_type_id);
				temp.equip_id=EquipByWeaponType.id;
				temp.equip_model_id=EquipByWeaponType.model_id;
			}
			else
			{
				temp.equip_id = weapon_id.ToString ();
				temp.equip_model_id = weapon_model_id.ToString ();
			}
			temp.weapon_id = weapon_id.ToString ();
			temp.weapon_sid = weapon_sid.ToString();
			
			temp.ring_id = ring_id.ToString ();
			temp.ring_sid = ring_sid.ToString();
			
			// These three cloth ids are always written as "0" for team members. Only the captain
			// path fills them in.
			temp.cloth_id = cloth_id.ToString ();
			temp.cloth_mod_id = cloth_mod_id.ToString ();
			temp.cloth_sid = cloth_sid.ToString ();
			
			StructSkillLevelProperty s;
			
			// Attack is the level-table atk plus the added-level atk plus the weapon bonus. Hp
			// uses the ring bonus instead. For example, base atk 100, added 20 and weapon 15 give
			// "135"; base hp 500, added 40 and ring 60 give "600".
			temp.atk = (int.Parse (r.atk) + atkAdd+weapon_addition).ToString ();
			temp.hp = (int.Parse (r.hp) + hpAdd+ring_addition).ToString ();
			
			// Skill values come from the role's skill table at current_skill_level. skill_level
			// keeps the raw level string.
			s = SysFunctionClass.GetSkillLevelProperty (t.role_id, t.current_skill_level);
			temp.skill_atk = s.atk;
			temp.skill_id = s.s_id;
			temp.skill_level = t.current_skill_level;
			
			
			SysFunctionClass.TORVEFEN(t.GetType().ToString());
			SysFunctionClass.TORVEFEN("fightData  rid:" + temp.role_id + "  atk: " + temp.atk + "  hp: " + temp.hp + "  wid: " + temp.weapon_id + "  rid: " + temp.ring_id + "  eid: " + temp.equip_id + "  modid: " + temp.equip_model_id + "  sid: " + temp.skill_id + "  s_atk: " + temp.skill_atk+"  s_level: " + temp.skill_level+"  ");
			
			// Only roles whose atk_order parses below 5 join the fighting team and the id list. A
			// role with order 5 or more appears only in the detail list.
			if(int.Parse(t.atk_order)<5)
			{
				PlayerClass.Global_TeamProperty.Add(temp);
				
				PlayerClass.Global_Team.Add (t.role_id);
			}
			
			// Every role goes into Global_RoleDetailList, so its count equals
			// Global_RoleList.Count before the captain entry is added.
			PlayerClass.Global_RoleDetailList.Add(temp);
		}//foreach
		// The captain entry is added last, so it ends up at index 0 of both lists.
		UpdateCaptainSkill();
		return null;
	}
	public static void UpdateCaptainSkill()
	{
		// The returned list must have at least two entries: index 0 is used as the skill id and
		// index 1 as the skill level. A shorter list throws ArgumentOutOfRangeException.
		List<int> temp = TeamManagerClass.GetPlayerCaptain ();
		CaptainSkillUpgradeStruct cstemp = TeamManagerClass.GetCaptainSkillUpgradeDetail (temp[0], temp[1].ToString ());
		PlayerClass.Global_SkillId = temp [0];
		PlayerClass.Global_SkillLevel = temp [1];
		PlayerClass.Global_SkillAtk = cstemp.SkillAttackValue;
		
		// When a captain entry is already at the front of the team list, it is removed before the
		// new one is inserted. Repeated calls therefore replace it in Global_TeamProperty instead
		// of stacking copies.
		if (PlayerClass.Global_CaptainInTeam)
		{
			PlayerClass.Global_TeamProperty.RemoveAt (0);	
		}
		// The captain is built from the globals: role id from Global_CaptainId, level from the
		// player level, atk_order "0" and is_leader true. It does not depend on Global_RoleList.
		StructPlayerTeamMember leader=new StructPlayerTeamMember();
		leader.role_id = PlayerClass.Global_CaptainId.ToString ();
		leader.is_leader = true;
		leader.atk_order="0";
		leader.level=PlayerClass.Global_Level.ToString();
		//fill Detail
		StructRoleListStruct rs = SysFunctionClass.GetRoleById (leader.role_id);
		leader.role_property = rs.property;
		leader.role_icon = rs.icon;
		// The captain's equipment is fetched with the fixed role id "1", not with
		// Global_CaptainId.
		List<StructPlayerEquipmentList> e = PlayerFunctionClass.GetEquipmentByUsedRoleId ("1",true);
		
		int weapon_addition = 0;
		int weapon_id = 0;
		int weapon_model_id = 0;
		int weapon_sid=0;
		
		
		int ring_addition = 0;
		int ring_id = 0;
		int ring_sid=0;
		
		int cloth_id = 0;
		int cloth_mod_id = 0;
		int cloth_sid=0;
		// cloth_type only holds the parsed property of the last cloth seen. The value 101 it
		// starts with is never read, because the switch only runs after it has been replaced.
		int cloth_type=101;
		
		PrincessBuff pbitem;
		
		foreach (StructPlayerEquipmentList eq in e) {
			StructEquipmentListStruct equip = SysFunctionClass.GetEquipmentById (eq.equipment_id);
			
			SysFunctionClass.TORVEFEN("sys_equip.type_id  ======"+equip.type_id);
			
			if (int.Parse (equip.type_id) < 98) {//武器
				weapon_id = int.Parse (eq.equipment_id);
				weapon_model_id = int.Parse (equip.model_id);
				weapon_sid = int.Parse (eq.id);
				
				StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
				weapon_addition = int.Parse (eqla.added);
			} else if (int.Parse (equip.type_id) == 98) {//饰品
				ring_id = int.Parse (eq.equipment_id);
				ring_sid=int.Parse(eq.id);
				
				StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
				ring_addition = int.Parse (eqla.added);
			}else//战袍 要做闪现和免疫 101-开始
			{
				// Any catalogue type_id above 98 is handled as cloth. Its property chooses the
				// buff: 3 through 6 map to the four listed buff types, and any other value stores
				// int.MinValue as the buff type.
				pbitem=new PrincessBuff();
				cloth_type=int.Parse(equip.property);
				switch(cloth_type)
				{
					case 3:
						pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_FS;
						break;
					case 4:
						pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_AVOIDDAMAGE;
						break;
					case 5:
						pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_SKILLNOEFFECTED;
						break;
					case 6:
						pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_ATTACKENDHP;
						break;
					default:
						pbitem.buffType=int.MinValue;
						break;
				}
				// property_value is parsed with float.Parse, which follows the current culture's
				// decimal separator.
				pbitem.num=float.Parse(equip.property_value);
				// The player's cloth buff goes into slot 0 of Global_ClothBuffQueue, and the
				// opponent loader uses slot 1. The current cloth id and model globals are set only
				// on this player path. If no cloth is equipped, the slot keeps whatever it held
				// before.
				PlayerClass.Global_ClothBuffQueue[0]=pbitem;
				PlayerClass.Global_CurrentClothId=int.Parse(equip.id);
				PlayerClass.Global_CurrentClothModelId=int.Parse(equip.model_id);
				
				cloth_mod_id=int.Parse(equip.model_id);
				cloth_id = int.Parse (eq.equipment_id);
				cloth_sid=int.Parse(eq.id);
				
				SysFunctionClass.TORVEFEN("PrincessBuff  : "+equip.id+"  "+equip.property+"  "+equip.property_value);
				SysFunctionClass.TORVEFEN("Global_CurrentClothId  : "+PlayerClass.Global_CurrentClothId+"  "+PlayerClass.Global_CurrentClothModelId);
			}//战袍
		}
		// As for team members, a captain with no weapon gets its display equipment from the
		// captain role's equipment_type_id, and weapon_id stays "0".
		if(weapon_id==0)
		{
			StructEquipmentListStruct EquipByWeaponType=SysFunctionClass.GetEquipmentByTypeId(rs.equipment_type_id);
			leader.equip_id=EquipByWeaponType.id;
			leader.equip_model_id=EquipByWeaponType.model_id;
		}
		else
		{
			leader.equip_id = weapon_id.ToString ();
			leader.equip_model_id = weapon_model_id.ToString ();
		}
		leader.weapon_id = weapon_id.ToString ();
		leader.weapon_sid=weapon_sid.ToString();
		
		leader.ring_id = ring_id.ToString ();
		leader.ring_sid=ring_sid.ToString();
		
		leader.cloth_id=cloth_id.ToString();
		leader.cloth_mod_id=cloth_mod_id.ToString();
		leader.cloth_sid=cloth_sid.ToString();
		
		// Captain stats come from the captain level table, not from a role level row, and no
		// added-level bonus applies. For example, a table atk of 200 with a weapon bonus of 30
		// gives atk "230", and its hp plus a ring bonus of 50 gives hp.
		StructUserLevelProperty n = SysFunctionClass.GetCaptainPropertyByLevel (leader.level);
		int atktemp=int.Parse(n.atk)+weapon_addition;
		leader.atk = atktemp.ToString ();
		leader.hp = (int.Parse (n.hp) + ring_addition).ToString ();
		
		// The captain skill fields come from the Global_Skill values set at the start of this
		// method from GetPlayerCaptain and the upgrade detail.
		leader.skill_atk = PlayerClass.Global_SkillAtk.ToString ();
		leader.skill_id = PlayerClass.Global_SkillId.ToString ();
		leader.skill_level = PlayerClass.Global_SkillLevel.ToString ();
		SysFunctionClass.TORVEFEN("leader  rid:" + leader.role_id + "  atk:  " + n.atk + " + "+weapon_addition+"  hp: " + leader.hp + "  wid: " + leader.weapon_id + "  rid: " + leader.ring_id + "  eid: " + leader.equip_id + "  modid: " + leader.equip_model_id + "  sid: " + leader.skill_id + "  s_atk: " + leader.skill_atk+"  s_level: " + leader.skill_level+"  ");
		
		SysFunctionClass.TORVEFEN("leader weapon :"+weapon_addition.ToString());
		SysFunctionClass.TORVEFEN("leader ring :"+ring_addition.ToString());
		
		// Inserting at index 0 keeps the captain first in both lists, ahead of members ordered as
		// Global_RoleList was.
		PlayerClass.Global_TeamProperty.Insert(0,leader);	
		PlayerClass.Global_RoleDetailList.Insert(0,leader);
		
		// Setting the flag tells the next call that index 0 of Global_TeamProperty holds a captain
		// to remove.
		PlayerClass.Global_CaptainInTeam = true;
	}
    public static void LoadOpponentTeamProperty (JSONArray basic, JSONArray equipment, JSONArray role)
    {
		// Builds the opponent's team from three arrays laid out like the player's basic, equipment
		// and role payloads. It fills Global_OpponentTeamProperty with the leader at index 0 and
		// the fighting roles after it.
		SysFunctionClass.TORVEFEN ("basic:    " + basic.ToString ());
		SysFunctionClass.TORVEFEN ("equipment:    " + equipment.ToString ());
		SysFunctionClass.TORVEFEN ("role:    " + role.ToString ());
		PlayerClass.Global_OpponentEquipmentList.Clear ();
		PlayerClass.Global_OpponentTeamProperty.Clear ();
	
		StructPlayerTeamMember leader=new StructPlayerTeamMember();
	
		// Only entries 2, 7 and 8 of the opponent's basic array are used: nickname, leader role id
		// and level, at the same positions as in LoadBasic.
		PlayerClass.Global_Opponent.name = basic [2].Str;
		//11.9add opponent nickname
	
		PlayerClass.Global_Opponent.role_id = basic [7].Str;
		PlayerClass.Global_Opponent.level=basic[8].Str;
		leader.role_id = basic [7].Str;

		leader.is_leader = true;
		leader.atk_order = "0";
		leader.level = basic[8].Str;
		// Opponent equipment rows keep only the first six fields. model_id, star and type are not
		// copied here, unlike the player's list.
		foreach (JSONValue object1 in equipment) {
			JSONArray e = JSONArray.Parse (object1.ToString ());
			var temp = new StructPlayerEquipmentList ();
			temp.equipment_id = e [0].Str;
			temp.equipment_level = e [1].Str;
			temp.current_equipment_exp = e [2].Str;
			temp.amount = e [3].Str;
			temp.used_status = e [4].Str;
			temp.id = e [5].Str;
			PlayerClass.Global_OpponentEquipmentList.Add (temp);
		}
	
		foreach (JSONValue object1 in role) {
			JSONArray r = JSONArray.Parse (object1.ToString ());
			// As on the player side, only roles whose entry 4 parses below 5 get a member entry.
			// Roles with a higher order are skipped entirely.
			if (int.Parse (r [4].Str) < 5) {
				var temp = new StructPlayerRoleList ();
				temp.role_id = r [0].Str;
				temp.role_level = r [1].Str;
				temp.role_value_added_level = r [2].Str;
				temp.current_skill_level = r [3].Str;
				temp.atk_order = r [4].Str;
				StructPlayerTeamMember temp1 = new StructPlayerTeamMember ();
                temp1.role_id = temp.role_id;
				temp1.is_leader = false;
				temp1.atk_order = temp.atk_order;
				temp1.level = temp.role_level;
				StructRoleLevelProperty r1 = SysFunctionClass.GetRoleLevelProperty (temp.role_id, temp.role_level);
				SysFunctionClass.TORVEFEN ("enemy TeamProperty  " + temp.role_id + temp.role_level);
				//add role info
				StructRoleListStruct rdes = SysFunctionClass.GetRoleById (temp.role_id);
				temp1.role_property = rdes.property;
				temp1.role_icon = rdes.icon;
            
				int atkAdd = 0;
				int hpAdd = 0;
				
				if (int.Parse (temp.role_value_added_level) > 0) {
					StructRoleLevelAdded ra = SysFunctionClass.GetRoleLevelAddProperty (temp.role_id, temp.role_level, temp.role_value_added_level);
					
					atkAdd = int.Parse (ra.atk);
					hpAdd = int.Parse (ra.hp);
					
					
					SysFunctionClass.TORVEFEN (ra.role_id.ToString ());
				}
				
				// The per-role equipment lookup is called with false, the opposite flag to the
				// player path.
				List<StructPlayerEquipmentList> e = PlayerFunctionClass.GetEquipmentByUsedRoleId (temp.role_id, false);
				int weapon_addition = 0;
				int weapon_id = 0;
				int weapon_model_id = 0;
				int weapon_sid = 0;
				
				
				int ring_addition = 0;
				int ring_id = 0;
				int ring_sid = 0;
				
				int cloth_id = 0;
				int cloth_mod_id = 0;
				int cloth_sid = 0;
				
				foreach (StructPlayerEquipmentList eq in e) {
					StructEquipmentListStruct equip = SysFunctionClass.GetEquipmentById (eq.equipment_id);
					
					if (int.Parse (equip.type_id) < 98) {
						weapon_id = int.Parse (eq.equipment_id);
						weapon_model_id = int.Parse (equip.model_id);
						weapon_sid = int.Parse (eq.id);
						
						StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
						weapon_addition = int.Parse (eqla.added);
					} else if (int.Parse (equip.type_id) == 98) {
						ring_id = int.Parse (eq.equipment_id);
						ring_sid = int.Parse (eq.id);
						
						StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
						ring_addition = int.Parse (eqla.added);
					}
				}
				if (weapon_id == 0) {
					StructEquipmentListStruct EquipByWeaponType = SysFunctionClass.GetEquipmentByTypeId (rdes.equipment_type_id);
					
					temp1.equip_id = EquipByWeaponType.id;
					temp1.equip_model_id = EquipByWeaponType.model_id;
				} else {
					temp1.equip_id = weapon_id.ToString ();
					temp1.equip_model_id = weapon_model_id.ToString ();
				}
				temp1.weapon_id = weapon_id.ToString();
				temp1.weapon_sid = weapon_sid.ToString ();
            
				temp1.ring_id = ring_id.ToString ();
				temp1.ring_sid = ring_sid.ToString ();
            
				temp1.cloth_id = cloth_id.ToString ();
				temp1.cloth_mod_id = cloth_mod_id.ToString ();
				temp1.cloth_sid = cloth_sid.ToString ();
				StructSkillLevelProperty s;
				// Member atk and hp are summed the same way as in InitTeamProperty: level-table
				// base plus added-level bonus plus weapon or ring bonus.
				int atktemp = int.Parse (r1.atk) + atkAdd + weapon_addition;
				temp1.atk = atktemp.ToString ();
				temp1.hp = (int.Parse (r1.hp) + hpAdd + ring_addition).ToString ();
	
				s = SysFunctionClass.GetSkillLevelProperty (temp.role_id, temp.current_skill_level);
				temp1.skill_atk = s.atk;
				temp1.skill_id = s.s_id;
				temp1.skill_level = temp.current_skill_level;
				
	
				SysFunctionClass.TORVEFEN (role.GetType ().ToString ());
				SysFunctionClass.TORVEFEN("enemy fightData  rid:" + temp1.role_id + "  atk: " + atktemp + "  hp: " + temp1.hp + "  wid: " + temp1.weapon_id + "  rid: " + temp1.ring_id + "  eid: " + temp1.equip_id + "  modid: " + temp1.equip_model_id + "  sid: " + temp1.skill_id + "  s_atk: " + temp1.skill_atk+"  s_level: " + temp1.skill_level+"  ");
				PlayerClass.Global_OpponentTeamProperty.Add (temp1);
			}
		
			// This check runs for every role row, whatever its order. The row whose role id equals
			// the leader id supplies the leader's skill level, and the leader's skill id is set to
			// that role id. If no row matches, the leader's skill fields stay at their defaults.
			if (r [0].Str == leader.role_id) {
				leader.skill_id = leader.role_id;
				leader.skill_level = r [3].Str;
				StructSkillLevelProperty s;
				s = SysFunctionClass.GetSkillLevelProperty (leader.skill_id, leader.skill_level);
				leader.skill_atk = s.atk;
			}
		}
		// The leader's icon and property are looked up after the loop, once leader.role_id is
		// final.
		StructRoleListStruct rs = SysFunctionClass.GetRoleById (leader.role_id);
		leader.role_property = rs.property;
		leader.role_icon = rs.icon;
		// As on the player side, the leader's equipment is fetched with the fixed id "1", here
		// with the opponent flag false.
		List<StructPlayerEquipmentList> e1 = PlayerFunctionClass.GetEquipmentByUsedRoleId ("1", false);
		int weapon_addition1 = 0;
		int weapon_id1 = 0;
		int weapon_model_id1 = 0;
		int weapon_sid1 = 0;
		
		
		int ring_addition1 = 0;
		int ring_id1 = 0;
		int ring_sid1 = 0;
		
		int cloth_id1 = 0;
		int cloth_mod_id1 = 0;
		int cloth_sid1 = 0;
		
		int cloth_type=101;
		
		PrincessBuff pbitem;
		
		foreach (StructPlayerEquipmentList eq in e1) {
			StructEquipmentListStruct equip = SysFunctionClass.GetEquipmentById (eq.equipment_id);
			
			SysFunctionClass.TORVEFEN("sys_equip.type_id  ======"+equip.type_id);
			
			if (int.Parse (equip.type_id) < 98) {
				weapon_id1 = int.Parse (eq.equipment_id);
				weapon_model_id1 = int.Parse (equip.model_id);
				weapon_sid1 = int.Parse (eq.id);
				
				StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
				weapon_addition1 = int.Parse (eqla.added);
			} else if (int.Parse (equip.type_id) == 98) {
				ring_id1 = int.Parse (eq.equipment_id);
				ring_sid1 = int.Parse (eq.id);
				
				StructEquipmentLevelAdded eqla = SysFunctionClass.GetEquipmentByIdAndLevel (eq.equipment_id, eq.equipment_level);
				ring_addition1 = int.Parse (eqla.added);
			}else//战袍 要做闪现和免疫 101-开始
			{
				pbitem=new PrincessBuff();
				cloth_type=int.Parse(equip.property);
				switch(cloth_type)
				{
				case 3:
					pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_FS;
					break;
				case 4:
					pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_AVOIDDAMAGE;
					break;
				case 5:
					pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_SKILLNOEFFECTED;
					break;
				case 6:
					pbitem.buffType=(int)BuffAndParmSet.PricessBuffType.BUFF_ATTACKENDHP;
					break;
				default:
					pbitem.buffType=int.MinValue;
					break;
				}//switch
				pbitem.num=float.Parse(equip.property_value);
				// The opponent's cloth buff goes into slot 1, and slot 0 is left to the player.
				// Global_CurrentClothId is not updated on this path, so the log line below prints
				// the player's current cloth values.
				PlayerClass.Global_ClothBuffQueue[1]=pbitem;
				
				cloth_mod_id1=int.Parse(equip.model_id);
				cloth_id1 = int.Parse (eq.equipment_id);
				cloth_sid1=int.Parse(eq.id);
				
				SysFunctionClass.TORVEFEN("PrincessBuff  : "+equip.id+"  "+equip.property+"  "+equip.property_value);
				SysFunctionClass.TORVEFEN("Global_CurrentClothId  : "+PlayerClass.Global_CurrentClothId+"  "+PlayerClass.Global_CurrentClothModelId);
			}//战袍
		}
		if (weapon_id1 == 0) {
			StructEquipmentListStruct EquipByWeaponType = SysFunctionClass.GetEquipmentByTypeId (rs.equipment_type_id);
			
			leader.equip_id = EquipByWeaponType.id;
			leader.equip_model_id = EquipByWeaponType.model_id;
		} else {
			leader.equip_id = weapon_id1.ToString ();
			leader.equip_model_id = weapon_model_id1.ToString ();
		}
		leader.weapon_id = weapon_id1.ToString ();
		leader.weapon_sid = weapon_sid1.ToString ();
		
		leader.ring_id = ring_id1.ToString ();
		leader.ring_sid = ring_sid1.ToString ();
		
		leader.cloth_id=cloth_id1.ToString();
		leader.cloth_mod_id=cloth_mod_id1.ToString();
		leader.cloth_sid=cloth_sid1.ToString();
		
		// Leader stats come from the captain level table at the opponent's level, plus the weapon
		// and ring bonuses, with no added-level bonus.
		StructUserLevelProperty n = SysFunctionClass.GetCaptainPropertyByLevel (leader.level);
		int atktemp1=int.Parse(n.atk)+weapon_addition1;
		leader.atk = atktemp1.ToString ();
		leader.hp = (int.Parse (n.hp) + ring_addition1).ToString ();
		
		SysFunctionClass.TORVEFEN("leader  rid:" + leader.role_id + "  atk: " + leader.atk + "  hp: " + leader.hp + "  wid: " + leader.weapon_id + "  rid: " + leader.ring_id + "  eid: " + leader.equip_id + "  modid: " + leader.equip_model_id + "  sid: " + leader.skill_id + "  s_atk: " + leader.skill_atk+"  s_level: " + leader.skill_level+"  ");
		
		SysFunctionClass.TORVEFEN("leader weapon :"+weapon_addition1.ToString());
		SysFunctionClass.TORVEFEN("leader ring :"+ring_addition1.ToString());
		// Inserted last so the leader sits at index 0, ahead of the opponent members in the order
		// their roles arrived.
		PlayerClass.Global_OpponentTeamProperty.Insert (0, leader);	
		SysFunctionClass.TORVEFEN ("PlayerClass.Global_OpponentTeamProperty:: " + PlayerClass.Global_OpponentTeamProperty.Count);
    }

	/**********************
	gameElements:
	2, white_card_lottery_price
	4, red_card_lottery_price
	6, battle_invite_reward_max
	8, battle_be_invited_reward_max
	10, battle_invite_bonus
	12, relive_price
	14, arena_lost_cd_time
	16, arena_refresh_opponents
	18, arena_refresh_required_price
	20, arena_clear_cd_required_price
	22, arena_buy_challenge_chance_price
	24, arena_win_get_integral
	26, arena_lost_get_integral
	28, arena_win_get_soldier_soul
	30, arena_lost_get_soldier_soul
	32, arena_join_level_limit
	34, raids_stage_limit      
	36, use_invite_code_bonus
	38, invite_others_get_bonus
	40, snatch_refresh_free_times         夺宝刷新免费次数
	42, snatch_join_max_times             每次夺宝最多参与次数
	44, mountain_entry_times              登山门票
	46, energy_buy_max_times              购买耐久的最大次数
	48, user_default_bag_space            玩家初始背包容量
	50, adventure_max_layer               冒险任务最大层数
	 **********************/
	public static void LoadConfig (JSONObject json)
	{
		// Each section is optional and is applied only when its key is present. A missing section
		// leaves the earlier values untouched.
		if (json.ContainsKey ("game")) {
			JSONArray gameElements = json.GetArray ("game");
			
			// The game section is read by position from index 0 to 23 and needs at least 24
			// integer strings. Each index sets one config field in turn.
			PlayerClass.Global_Config_Whitecard_Lottery_Price = int.Parse (gameElements [0].Str);
			PlayerClass.Global_Config_Redcard_Lottery_Price = int.Parse (gameElements [1].Str);
			PlayerClass.Global_Config_Battle_Invite_Reward_Max = int.Parse (gameElements [2].Str);
			PlayerClass.Global_Config_Battle_Be_Invited_Reward_Max = int.Parse (gameElements [3].Str);
			PlayerClass.Global_Config_Battle_Invite_Bonus = int.Parse (gameElements [4].Str);
			
			PlayerClass.Global_Config_Relive_Price = int.Parse (gameElements [5].Str);
			PlayerClass.Global_Config_Arena_Lost_Cd_Time = int.Parse (gameElements [6].Str);
			PlayerClass.Global_Config_Arena_Refresh_Opponents = int.Parse (gameElements [7].Str);
			PlayerClass.Global_Config_Arena_Refresh_Require = int.Parse (gameElements [8].Str);
			PlayerClass.Global_Config_Arena_Clear_Cd_Require = int.Parse (gameElements [9].Str);
			
			PlayerClass.Global_Config_Arena_Buy_Chance_Price = int.Parse (gameElements [10].Str);
			PlayerClass.Global_Config_Arena_Win_Get_Score = int.Parse (gameElements [11].Str);
			PlayerClass.Global_Config_Arena_Lost_Get_Score = int.Parse (gameElements [12].Str);
			PlayerClass.Global_Config_Arena_Win_Get_Soul = int.Parse (gameElements [13].Str);
			PlayerClass.Global_Config_Arena_Lost_Get_Soul = int.Parse (gameElements [14].Str);
			
			PlayerClass.Global_Config_Arena_Join_Level_Limit = int.Parse (gameElements [15].Str);
			PlayerClass.Global_Config_Raids_Stage_Limit = int.Parse (gameElements [16].Str);
			PlayerClass.Global_Config_Use_Invite_Code_Bonus = int.Parse (gameElements [17].Str);
			PlayerClass.Global_Config_Invite_Others_Get_Bonus = int.Parse (gameElements [18].Str);
			PlayerClass.Global_Config_Snatch_Refresh_Free_Times = int.Parse (gameElements [19].Str);
			
			PlayerClass.Global_Config_Snatch_Join_Max_Times = int.Parse (gameElements [20].Str);
			PlayerClass.Global_Config_Mountain_Entry_Times = int.Parse (gameElements [21].Str);
			PlayerClass.Global_Config_Energy_buy_max_times = int.Parse (gameElements [22].Str);
			PlayerClass.Global_Config_User_Default_Bag_Space = int.Parse (gameElements [23].Str);
			
			gameElements = null;
		}
		
		// The model-open list is cleared only when the key is present, then refilled in payload
		// order with parsed integers.
		if (json.ContainsKey ("model_open")) {
			PlayerClass.Global_Config_Model_Open_Level_Inc.Clear();
			
			JSONArray modelopen = json.GetArray ("model_open");
			foreach(JSONValue val in modelopen)
			{
				SysFunctionClass.TORVEFEN("val.Str:  "+val.Str);
				PlayerClass.Global_Config_Model_Open_Level_Inc.Add(int.Parse(val.Str));
			}
		}
		
		// The five pk values are parsed as floats in the current culture: attacker harm, attacker
		// hp, defender harm, defender hp and defender extra hp additions.
		if (json.ContainsKey ("pk")) {
			JSONArray pk = json.GetArray ("pk");
			
			PlayerClass.Global_Config_Attacker_Harm_Addition = float.Parse (pk [0].Str);
			PlayerClass.Global_Config_Attacker_Hp_Addition = float.Parse (pk [1].Str);
			PlayerClass.Global_Config_Defender_Harm_Addition = float.Parse (pk [2].Str);
			PlayerClass.Global_Config_Defender_Hp_Addition = float.Parse (pk [3].Str);
			PlayerClass.Global_Config_Defender_Hp_Extra_Addition = float.Parse (pk [4].Str);
			
			pk = null;
		}

		// Mountain cost rows are appended without clearing first, so loading this section twice
		// leaves duplicate rows. Each row must have at least five integer entries, and exactly
		// five are kept.
		if (json.ContainsKey ("mountain")) {
			JSONArray climb_consume = json.GetArray ("mountain");

			foreach(JSONValue giter in climb_consume)
			{
				JSONArray subiter=JSONArray.Parse(giter.ToString ());
				List<int> tItem=new List<int>();
				tItem.Add(int.Parse(subiter[0].Str));
				tItem.Add(int.Parse(subiter[1].Str));
				tItem.Add(int.Parse(subiter[2].Str));
				tItem.Add(int.Parse(subiter[3].Str));
				tItem.Add(int.Parse(subiter[4].Str));
				PlayerClass.Global_Config_Mountain_Cost.Add(tItem);
			}

			climb_consume = null;
		}
		
		// Five asset bundle version numbers are read by position into their own globals.
		if (json.ContainsKey ("assetboundle")) {
			JSONArray assetboundle = json.GetArray ("assetboundle");

			PlayerClass.Global_Config_Assetboundle_Version_Xml=int.Parse(assetboundle[0].Str);
			PlayerClass.Global_Config_Assetboundle_Version_Moster=int.Parse(assetboundle[1].Str);
			PlayerClass.Global_Config_Assetboundle_Version_Music=int.Parse(assetboundle[2].Str);
			PlayerClass.Global_Config_Assetboundle_Version_Background=int.Parse(assetboundle[3].Str);
			PlayerClass.Global_Config_Assetboundle_Version_Equipment=int.Parse(assetboundle[4].Str);
			
			assetboundle = null;
		}

		// The unlock-soul prices are cleared and rebuilt in payload order, so index positions in
		// the list follow the server's order.
		if (json.ContainsKey ("army_unlock_soul")) {
			JSONArray unlocksoul = json.GetArray ("army_unlock_soul");

			SysConfigClass.Global_UnlockSoulPrice.Clear ();
			foreach (JSONValue item in unlocksoul) {
				SysFunctionClass.TORVEFEN(" army_unlock_soul >>>>>>>>>>>> "+item.Str);
				SysConfigClass.Global_UnlockSoulPrice.Add (int.Parse (item.Str));
			}
			unlocksoul=null;
		}

		
		// Lottery costs are likewise cleared and rebuilt as integers in payload order.
		if (json.ContainsKey ("lottery_cost")) {
			JSONArray lcost=json.GetArray("lottery_cost");
			
			SysConfigClass.Global_Lottery_Cost.Clear();
			foreach(JSONValue item in lcost)
			{
				SysConfigClass.Global_Lottery_Cost.Add(int.Parse(item.Str));
			}
			lcost=null;
		}
	}

	/***************
	mountain_history
	0 last_time 享受免费登山时间
	1 layers&times
	layers        已经登过的层数
	times         已经使用的次数
	 ***************/
	public static void LoadMountainHistory (JSONArray json)
	{
		// Replaces the history with the payload's values parsed as integers. A null array leaves
		// the list empty instead of throwing.
		PlayerClass.Global_Mountain_History.Clear();
		if (json != null) {
			foreach (JSONValue item in json)
				PlayerClass.Global_Mountain_History.Add (int.Parse (item.Str));
			json = null;
		}
		
		SysFunctionClass.TORVEFEN(PlayerClass.Global_Mountain_History.Count.ToString());
	}
	/**********
	mail:
	mail[0] msg_id 邮件id
	mail[1] msg_category_id 邮件类型
	mail[2] user_id 发送者id
	mail[3] nickname 发送者昵称
	mail[4] receiver_id 接受者id
	mail[5] bonus_id_type 附件类型
	mail[6] bonus_id 附件id
	mail[7] title 标题
	mail[8] content 内容
	mail[9] send_time 发送时间
	mail[10] flag 阅读标示
	mail[11] bonus_amount 附件数量

	 **********/
	public static void LoadMail (JSONArray json)
	{
		// Clears the mail list first, so a null payload leaves an empty inbox. Each row needs
		// twelve entries, and all are kept as strings.
		PlayerClass.Global_MailList.Clear();
		if (json != null) {
			foreach (JSONValue item in json) {
				JSONArray m = JSONArray.Parse (item.ToString ());
				var temp = new StructPlayerMailList ();//STRUCT
				temp.msg_id = m [0].Str;
				temp.msg_category_id = m [1].Str;
				temp.user_id = m [2].Str;
				temp.nickname = m [3].Str;
				temp.receiver_id = m [4].Str;
				temp.bonus_id_type = m [5].Str;
				temp.bonus_id = m [6].Str;
				temp.title = m [7].Str;
				temp.content = m [8].Str;
				temp.send_time = m [9].Str;
				temp.flag = m [10].Str;
				temp.bonus_amount = m[11].Str;                
				PlayerClass.Global_MailList.Add (temp);
			}
		}

	}
	/*
	 * friend:
	friend[0] user_id UserId
	friend[1] nickname 昵称
	friend[2] user_level 玩家等级
	friend[3] user_atk 玩家攻击力
	friend[4] user_hp  玩家HP
	friend[5] used_role_atk 玩家出战角色攻击力
	friend[6] role_id 出战角色id
	friend[7] equipment_cloth id 战袍
	friend[8] cloth_level 战袍等级
	friend[9] equipment_ring id 饰品
	friend[10] equipment_weapon id 武器
	friend[11] skill_type_id 技能
	friend[12] skill_type_level 技能等级
	friend[13] skill_type_attack 技能攻击力
	friend[14] ring_level     饰品等级
	friend[15] weapon_level   武器等级
	*/
	public static void DeleteFriend(string fid)
	{
		// Removes only the first friend whose user_id equals fid. Returning right after Remove
		// also keeps the foreach from running on over a changed list. An unknown id leaves the
		// list unchanged.
		foreach(StructPlayerFriendList item in PlayerClass.Global_FriendList)
		{
			if(item.user_id==fid)
			{
				PlayerClass.Global_FriendList.Remove(item);
				return;
			}
		}
	}


	public static void LoadFriend (JSONArray json)
	{
		// Clears and rebuilds the friend list. A null payload leaves it empty. Each row needs
		// sixteen entries in the friend layout above.
		PlayerClass.Global_FriendList.Clear();
		if (json != null) {
			foreach (JSONValue item in json) {
				JSONArray f = JSONArray.Parse (item.ToString ());
				var temp = new StructPlayerFriendList ();//STRUCT
				temp.user_id = f [0].Str;
				temp.nickname = f [1].Str;
				temp.user_level = f [2].Str;
				temp.user_atk = f [3].Str;
				temp.user_hp = f [4].Str;
				temp.atk = f [5].Str;
				temp.role_id = f [6].Str;
				temp.cloth = f [7].Str;
				temp.cloth_level = f [8].Str;
				temp.ring = f [9].Str;
				temp.weapon = f [10].Str;
				temp.skill = f [11].Str;
				temp.skillLevel = f [12].Str;
				temp.skillAtk=f[13].Str;
				temp.ring_level=f[14].Str;
				temp.weapon_level=f[15].Str;
				PlayerClass.Global_FriendList.Add (temp);
			}
		}
	}
	/*
	 * ranklist:      
	rank[0] rank 排名
	rank[1] last_time_rank 上次排名
	rank[2] nickname 昵称
	rank[3] user_atk 攻击力
	rank[4] user_hp 血量
	rank[5] user_level 等级
	rank[6] used_role_id 角色id

	 */
	public static void LoadRankList (JSONObject json)
	{


		// All four ranking lists are cleared up front, so any section missing from the payload
		// ends up empty rather than keeping older data.
		PlayerClass.Global_TotalRankList.Clear();
		PlayerClass.Global_FriendRankList.Clear();
		
		PlayerClass.Global_TotalArenaList.Clear();
		PlayerClass.Global_FiendArenaList.Clear();
		
		// "total" is read without a ContainsKey check, unlike the three sections after it, so
		// callers must always include it.
		foreach (JSONValue item in json ["total"].Array) {
			JSONArray r = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerRankList (); //STRUCT
			temp.rank = r [0].Str;
			temp.last_time_rank = r [1].Str;
			temp.nickname = r [2].Str;
			temp.user_atk = r [3].Str;
			temp.user_hp = r [4].Str;
			temp.user_level = r [5].Str;
			temp.role_id = r [6].Str;
			PlayerClass.Global_TotalRankList.Add (temp);
		}
		// The friend, total_arena and friend_arena sections share the same seven-field row layout
		// and differ only in their target list.
		if (json.ContainsKey ("friend")) {
			foreach (JSONValue item in json["friend"].Array) {
				JSONArray r = JSONArray.Parse (item.ToString ());
				var temp = new StructPlayerRankList (); //STRUCT
				temp.rank = r [0].Str;
				temp.last_time_rank = r [1].Str;
				temp.nickname = r [2].Str;
				temp.user_atk = r [3].Str;
				temp.user_hp = r [4].Str;
				temp.user_level = r [5].Str;
				temp.role_id = r[6].Str;
				PlayerClass.Global_FriendRankList.Add (temp);
			}
			Debug.Log ("friend rank");
		}

		if (json.ContainsKey ("total_arena")) {
			foreach (JSONValue item in json["total_arena"].Array) {
				JSONArray r = JSONArray.Parse (item.ToString ());
				var temp = new StructPlayerRankList (); //STRUCT
				temp.rank = r [0].Str;
				temp.last_time_rank = r [1].Str;
				temp.nickname = r [2].Str;
				temp.user_atk = r [3].Str;
				temp.user_hp = r [4].Str;
				temp.user_level = r [5].Str;
				temp.role_id = r [6].Str;
				PlayerClass.Global_TotalArenaList.Add (temp);
			}
		}
		if (json.ContainsKey ("friend_arena")) {
			foreach (JSONValue item in json["friend_arena"].Array) {
				JSONArray r = JSONArray.Parse (item.ToString ());
				var temp = new StructPlayerRankList (); //STRUCT
				temp.rank = r [0].Str;
				temp.last_time_rank = r [1].Str;
				temp.nickname = r [2].Str;
				temp.user_atk = r [3].Str;
				temp.user_hp = r [4].Str;
				temp.user_level = r [5].Str;
				temp.role_id = r [6].Str;
				PlayerClass.Global_FiendArenaList.Add (temp);
			}
		}
	}
	/*
	 * TheSix:
	six[0] user_id UserId
	six[1] nickname 昵称
	six[2] user_level 玩家等级
	six[3] user_atk 玩家攻击力
	six[4] user_hp  玩家HP
	six[5] used_role_atk 玩家出战角色攻击力
	six[6] role_id 出战角色id
	six[7] equipment_cloth id 战袍
	six[8] cloth_level 战袍等级
	six[9] equipment_ring id 饰品
	six[10] equipment_weapon id 武器
	six[11] skill_type_id 技能
	six[12] skill_type_level 技能等级
	six[13] skill_type_attack 技能攻击力
	six[14] ring_level     饰品等级
	six[15] weapon_level   武器等级
	six[16] is_invited     状态标志

	 */
	public static void LoadTheSix (JSONArray json)
	{

		// The six-player list reuses the friend record. It expects a non-null array with seventeen
		// entries per row; entry 16 is the invited flag, which the friend loader does not read.
		PlayerClass.Global_TheSixList.Clear();
		foreach (JSONValue item in json) {
			JSONArray f = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerFriendList (); //STRUCT
			temp.user_id = f [0].Str;
			temp.nickname = f [1].Str;
			temp.user_level = f [2].Str;
			temp.user_atk = f [3].Str;
			temp.user_hp = f [4].Str;
			temp.atk = f [5].Str;
			temp.role_id = f [6].Str;
			temp.cloth = f [7].Str;
			temp.cloth_level = f [8].Str;
			temp.ring = f [9].Str;
			temp.weapon = f [10].Str;
			temp.skill = f [11].Str;
			temp.skillLevel = f [12].Str;
			temp.skillAtk=f[13].Str;
			temp.ring_level=f[14].Str;
			temp.weapon_level=f[15].Str;
			temp.invited=f[16].Str;//and add is_invited
			PlayerClass.Global_TheSixList.Add (temp);
		}
	}
	/*
	 * News:
	news[0] news_id 公告id
	news[1] title 标题
	news[2] content 内容
	news[3] start 开始时间
	news[4] end 结束时间
	news[5] thumb 缩略图
	news[6] order 排序
	news[7] create_time 创建时间
	 */

	public static void LoadNews (JSONArray json, bool first = false)
	{
		// Replaces the visible news list. Global_NewsRecorde is never cleared here, so ids seen in
		// earlier calls are remembered across loads.
		PlayerClass.Global_NewsList.Clear();
		foreach (JSONValue item in json) {
			// News rows are JSON objects read by key, not positional arrays like most other
			// payloads. news_id must be an integer string.
			JSONObject news = JSONObject.Parse (item.ToString ());

			var temp = new AnnouceDetail (); //STRUCT
			temp.annouceID = news ["news_id"].Str;
			temp.title = news ["title"].Str;
			temp.desp = news ["content"].Str;
			PlayerClass.Global_NewsList.Add (temp);
			// With first set, every id is recorded and no popup is requested, which marks the
			// initial news as already seen.
			if (first) {
				PlayerClass.Global_NewsRecorde.Add (int.Parse (temp.annouceID));
			} else {
				int tempNewsCode = int.Parse (temp.annouceID);

				// On later loads, any id not seen before sets NewsPopState and is recorded. For
				// example, with {1,2} recorded and a payload of 2 and 3, id 3 sets the flag and
				// the record becomes {1,2,3}. The flag is only ever set true here.
				if (!PlayerClass.Global_NewsRecorde.Contains (tempNewsCode)) {
					UIClass.NewsPopState = true;//need pop
					PlayerClass.Global_NewsRecorde.Add (tempNewsCode);
				}
			}
		}
	}

	/*
	     
	 * Recommend:
	recommand[0] user_id UserId
	recommand[1] nickname 昵称
	recommand[2] user_level 玩家等级
	recommand[3] user_atk 玩家攻击力
	recommand[4] user_hp  玩家HP
	recommand[5] used_role_atk 玩家出战角色攻击力
	recommand[6] role_id 出战角色id
	recommand[7] equipment_cloth id 战袍
	recommand[8] cloth_level 战袍等级
	recommand[9] equipment_ring id 饰品
	recommand[10] equipment_weapon id 武器
	recommand[11] skill_type_id 技能
	recommand[12] skill_type_level 技能等级
	recommand[13] skill_type_attack 技能攻击力
	recommand[14] ring_level     饰品等级
	recommand[15] weapon_level   武器等级
	 */
	public static void LoadRecommend (JSONArray json)
	{
        
		// Rebuilds the recommended-player list from rows in the sixteen-field friend layout. The
		// payload must not be null.
		PlayerClass.Global_Recommend.Clear();
		foreach (JSONValue item in json) {
			JSONArray f = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerFriendList (); //STRUCT
			temp.user_id = f [0].Str;
			temp.nickname = f [1].Str;
			temp.user_level = f [2].Str;
			temp.user_atk = f [3].Str;
			temp.user_hp = f [4].Str;
			temp.atk = f [5].Str;
			temp.role_id = f [6].Str;
			temp.cloth = f [7].Str;
			temp.cloth_level = f [8].Str;
			temp.ring = f [9].Str;
			temp.weapon = f [10].Str;
			temp.skill = f [11].Str;
			temp.skillLevel = f [12].Str;
			temp.skillAtk=f[13].Str;
			temp.ring_level=f[14].Str;
			temp.weapon_level=f[15].Str;

			PlayerClass.Global_Recommend.Add (temp);
		}
	}
	
	/*
	 * AchievementsHist:
	stage_history[0] stage_id 关卡id
	stage_history[1] stage_star 评价星级
	stage_history[2] top_score 积分
	stage_history[3] is_current_stage  是否是当前关卡
	 */
	public static void LoadStageHistory (JSONArray json)
	{
		// Rebuilds stage history. Global_CurrentStage changes only for a row whose entry 3 is
		// exactly "1".
		PlayerClass.Global_StageHistory.Clear();
		foreach (JSONValue item in json) {
			JSONArray s = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerHistoryStage(); //STRUCT
			temp.stage_id = s [0].Str;
			temp.stage_star = s [1].Str;
			temp.top_score = s [2].Str;
			temp.is_current_stage = s [3].Str;			
			PlayerClass.Global_StageHistory.Add (temp);
			// If several rows are marked current, the last one wins. If none is,
			// Global_CurrentStage keeps its previous value.
			if (temp.is_current_stage == "1") {
				PlayerClass.Global_CurrentStage = int.Parse (temp.stage_id);
			}
		}

	}

	/*
	 * Achievement:
	achievement[0] id 所完成成就的id
	achievement[1] target 值
	achievement[2] is_done 是否完成
	achievement[3] is_done_time 完成时间
	achievement[4] get_bonus 是否获得奖励
	 */
	
	public static void LoadAchievement (JSONArray json)
	{
		// Replaces the achievement list, copying five string fields per row.
		PlayerClass.Global_CompletedArchievementList.Clear();
		
		SysFunctionClass.TORVEFEN("Global_CompletedArchievementList <<<<<<<<<< "+json.ToString());
		foreach (JSONValue item in json) {
			JSONArray a = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerAchievement(); //STRUCT
			temp.id = a [0].Str;
			temp.target = a [1].Str;
			temp.is_done = a [2].Str;
			temp.is_done_time = a [3].Str;
			temp.get_bonus = a [4].Str;
            
			
			PlayerClass.Global_CompletedArchievementList.Add (temp);
		}
	}

	/*task:
	task[0] id user_task_id
	task[1] task_schedule_value 任务进度值
	task[2] is_done 是否完成
	task[3] type_id 任务类型id 		//类型（0-日常任务；1-主线任务）
	task[4] sys_task_target_value 目标值
	task[5] task_name 任务名
	task[6] task_description 任务描述
	task[7] bonus_type  奖励类型
	task[8] bonus_id 奖励id
	task[9] bonus_amount 奖励数量
	task[10] task_target_description 目标值描述
	 */

	public static void LoadTask (JSONArray json)
	{
		// Replaces the task list. Each row needs twelve entries: besides the eleven listed above,
		// index 11 is read as user_task_id.
		PlayerClass.Global_TaskList.Clear();
		foreach (JSONValue item in json) {
			JSONArray t = JSONArray.Parse (item.ToString ());
			var temp = new StructPlayerTask(); //STRUCT
			temp.id = t [0].Str;
			temp.task_schedule_value = t [1].Str;
			temp.is_done = t [2].Str;
			temp.type_id = t [3].Str;
			temp.sys_task_target_value = t [4].Str;
			temp.task_name = t [5].Str;
			temp.task_description = t [6].Str;
			temp.bonus_type = t [7].Str;
			temp.bonus_id = t [8].Str;
			temp.bonus_amount = t [9].Str;
			temp.task_target_description = t [10].Str;
			temp.user_task_id = t [11].Str;   
			PlayerClass.Global_TaskList.Add (temp);
		}
	}

	/*
	 * system_stage:
	stage[0] stage_id 关卡id
	stage[1] energy 耗费体力
	stage[2] map_id 地图id
	stage[3] item_id 道具id
	stage[4] item_amount 道具数值
	stage[5] stage_order 关卡顺序
	stage[6] world_type 世界分类
	stage[7] stage_type 关卡类型
	stage[8] round_require 通关条件_回合
	stage[9] crown_require 通关条件_皇冠数
	stage[10] rare_monster 稀有怪数量
	stage[11] crown_cost 皇冠花费
	stage[12] gold_ship 金币航船
	stage[13] monster_material_min 普通怪掉落素材最小数量
	stage[14] monster_material_max 普通怪掉落素材最大数量
	stage[15] little_boss_material_min 小BOSS掉落素材最小数量
	stage[16] little_boss_material_max 小BOSS掉落素材最大数量
	stage[17] big_boss_material_min 大BOSS掉落素材最小数量
	stage[18] big_boss_material_max 大BOSS掉落素材最大数量
	stage[19] special_boss_material_min 特殊怪掉落素材最小数量
	stage[20] special_boss_material_max 特殊怪掉落素材最大数量
	stage[21] monster_drop_min 普通怪掉落素材基础数量-最小数量
	stage[22] monster_drop_max 普通怪掉落素材基础数量-最大数量
	stage[23] little_boss_drop_min 小BOSS掉落素材基础数量-最小数量
	stage[24] little_boss_drop_max 小BOSS掉落素材基础数量-最大数量
	stage[25] big_boss_drop_min 大BOSS掉落素材基础数量-最小数量
	stage[26] big_boss_drop_max 大BOSS掉落素材基础数量-最大数量
	stage[27] special_boss_drop_min 特殊怪掉落素材基础数量-最小数量
	stage[28] special_boss_drop_max 特殊怪掉落素材基础数量-最大数量
	stage[29] material_multiple 数量倍数
	stage[30] monster_amount 普通怪数量
	stage[31] little_boss_amount 小BOSS数量
	stage[32] big_boss_amount 大BOSS数量
	stage[33] coin_amount 金币掉落数量
	stage[34] ticket_type 门票类型
	stage[35] ticket_amount 门票价格
	stage[36] stage_name 关卡名称
	stage[37] stage_area 区域
	stage[38] special_boss_amount 特殊怪数量
	stage[39] star_count 每关评分星级数
	stage[40] is_boss 是否是精英关
	stage[41] stage_bg_type 强化类型
	 */

	public static void LoadSystemStage (JSONArray d)
	{
		// Reads a single flat array of 42 values, not a list of rows, and leaves Global_Stage with
		// exactly one entry.
		SysConfigClass.Global_Stage.Clear();
		StructStageList temp = new StructStageList ();
		temp.stage_id = d [0].Str;
		temp.energy = d [1].Str;
		temp.map_id = d [2].Str;
		temp.item_id = d [3].Str;
		temp.item_amount = d [4].Str;
		temp.stage_order = d [5].Str;
		temp.world_type = d [6].Str;
		temp.stage_type = d [7].Str;
		temp.round_require = d [8].Str;
		temp.crown_require = d [9].Str;
		temp.rare_monster = d [10].Str;
		temp.crown_cost = d [11].Str;
		temp.gold_ship = d [12].Str;
		temp.monster_material_min = d [13].Str;
		temp.monster_material_max = d [14].Str;
		temp.little_boss_material_min = d [15].Str;
		temp.little_boss_material_max = d [16].Str;
		temp.big_boss_material_min = d [17].Str;
		temp.big_boss_material_max = d [18].Str;
		temp.special_boss_material_min = d [19].Str;
		temp.special_boss_material_max = d [20].Str;
		temp.monster_drop_min = d [21].Str;
		temp.monster_drop_max = d [22].Str;
		temp.little_boss_drop_min = d [23].Str;
		temp.little_boss_drop_max = d [24].Str;
		temp.big_boss_drop_min = d [25].Str;
		temp.big_boss_drop_max = d [26].Str;
		temp.special_boss_drop_min = d [27].Str;
		temp.special_boss_drop_max = d [28].Str;
		temp.material_multiple = d [29].Str;
		temp.monster_amount = d [30].Str;
		temp.little_boss_amount = d [31].Str;
		temp.big_boss_amount = d [32].Str;
		temp.coin_amount = d [33].Str;
		temp.ticket_type = d [34].Str;
		temp.ticket_amount = d [35].Str;
		temp.stage_name = d [36].Str;
		temp.stage_area = d [37].Str;
		temp.special_boss_amount = d [38].Str;
		temp.star_count = d [39].Str;
		temp.is_boss = d [40].Str;
		temp.stage_bg_type = d [41].Str;
		SysConfigClass.Global_Stage.Add (temp);
		d = null;
	}
	/*
	 * monster:
	monster[0] id
	monster[1] wood_box 木盒概率
	monster[2] dropWoodPercent 木盒内物品概率
	monster[3] red_box 红盒概率
	monster[4] dropRedPercent 红盒内物品概率
	monster[5] gold_box 金盒概率
	monster[6] dropGoldPercent 金盒内物品概率
	monster[7] type 单/群/防位置
	monster[8] property 巨兽属性
	monster[9] name 名称
	monster[10] level 等级
	monster[11] hp 生命
	monster[12] atk 攻击力
	monster[13] hp1 技能需HP
	monster[14] hp2 技能需HP
	monster[15] hp3 技能需HP
	monster[16] monster_skill 巨兽技能
	monster[17] is_flyer  是否是飞人

	monster[18] monster_model  模型
	monster[19] monster_tga  贴图

	monster[20] skill_color 技能颜色
	monster[21] angle_in_scene 场景内角度

	 */

	public static void LoadSystemMonster (JSONArray json)
	{
		// Replaces the monster table. Each row needs 22 entries, all kept as strings.
		SysConfigClass.Global_Monster.Clear();
		foreach (JSONValue d in json) {
			JSONArray m = JSONArray.Parse (d.ToString ());
			var temp = new StructMonsterList (); //STRUCT
			temp.id = m [0].Str;
			temp.wood_box = m [1].Str;
			temp.dropWoodPercent = m [2].Str;
			temp.red_box = m [3].Str;
			temp.dropRedPercent = m [4].Str;
			temp.gold_box = m [5].Str;
			temp.dropGoldPercent = m [6].Str;
			temp.type = m [7].Str;
			temp.property = m [8].Str;
			temp.name = m [9].Str;
			temp.level = m [10].Str;
			temp.hp = m [11].Str;
			temp.atk = m [12].Str;
			temp.hp1 = m [13].Str;
			temp.hp2 = m [14].Str;
			temp.hp3 = m [15].Str;
			temp.monster_skill = m [16].Str;
			temp.is_flyer = m [17].Str;
			temp.monster_model = m [18].Str;
			temp.monster_tga = m [19].Str;
			temp.skill_color=m[20].Str;
			temp.angle_in_scene=m[21].Str;
			SysConfigClass.Global_Monster.Add (temp);
			m = null;
		}
		json = null;
	}

	/*
	 * dropping_type:
	dropping_type[0] 物品id
	dropping_type[1] 物品类型
	dropping_type[2] 图片

	 */
	public static void LoadSystemDroppingProperty (JSONArray json)
	{
		// Replaces the dropping-type table with id, type and icon for each row.
		SysConfigClass.Global_DroppingTypeList.Clear();
		foreach (JSONValue d in json) {
			JSONArray m = JSONArray.Parse (d.ToString ());
			var temp = new StructDropType (); //STRUCT
			temp.dropping_id = m [0].Str;
			temp.dropping_type = m [1].Str;
			temp.icon = m [2].Str;
			SysConfigClass.Global_DroppingTypeList.Add (temp);
			m = null;
		}
	}

	/**********
		system_role_forget_level:
		role[0] role_id 角色id
		role[1] equipment_type_id 装备类型
		role[2] skill_type_id 技能类型
		role[3] role_level 角色等级
		role[4] property 角色基本攻击力
		role[5] hp 角色生命
		role[6] price 购买价格
	 **********/
	public static void LoadSystemRoleLevelProperty (JSONArray json)
	{		
		// Role level rows are appended without clearing, so calling this twice doubles the table.
		// Null skips the table but still rebuilds the team string below.
		if (json != null) {
			foreach (JSONValue r in json) {
				JSONArray gi = JSONArray.Parse (r.ToString ());
				var temp = new StructRoleLevelProperty ();
				temp.role_id = gi [0].Str;
				temp.e_id = gi [1].Str;
				temp.s_id = gi [2].Str;
				temp.level = gi [3].Str;
				temp.atk = gi [4].Str;
				temp.hp = gi [5].Str;
				temp.price = gi [6].Str;
				SysConfigClass.Global_RoleLevelProperty.Add (temp);
			}
		}

		// Builds a comma-separated list of the current role ids. For example, roles 3, 7 and 12
		// build "3,7,12," and the trailing comma is then removed.
		PlayerClass.Global_TeamToString = string.Empty;
		foreach (StructPlayerRoleList t in PlayerClass.Global_RoleList) {	
			PlayerClass.Global_TeamToString = PlayerClass.Global_TeamToString + t.role_id + ",";
		}
		// Removing the last character assumes at least one role. With an empty Global_RoleList the
		// string is empty, and Remove(-1, 1) throws ArgumentOutOfRangeException.
		PlayerClass.Global_TeamToString = PlayerClass.Global_TeamToString.Remove (PlayerClass.Global_TeamToString.Length - 1, 1); 
		// The team level is simply the player's level.
		PlayerClass.Global_TeamLevelToString = PlayerClass.Global_Level;
		SysFunctionClass.TORVEFEN("PlayerClass.Global_TeamToString : " + PlayerClass.Global_TeamToString);
	}
	/*
	 * role:
		role[0] role_id 角色id
		role[1] role_level_needed 达到等级
		role[2] value_added 增加攻击力
		role[3] atk 增加攻击力
		role[4] hp 增加血量
	 */
	public static void LoadSystemRoleAdded (JSONArray json, bool type = true)
	{
		// Appends added-level rows without clearing, so repeated loads accumulate. A null array
		// adds nothing.
		if (json != null) {
			foreach (JSONValue f in json) {
				JSONArray gi = JSONArray.Parse (f.ToString ());
				var temp = new StructRoleLevelAdded ();
				temp.role_id = gi [0].Str;
				temp.level = gi [1].Str;
				temp.added = gi [2].Str;
				temp.atk = gi [3].Str;
				temp.hp = gi [4].Str;
				SysConfigClass.Global_RoleLevelAdded.Add (temp);
			}
		}
	}

    /// <summary>
    /// 运营活动奖励
    /// </summary>
    /// <param name="json"></param>
    public static void LoadActivityBag(JSONArray json)
    {
        // Clears and rebuilds the activity bonus list. Each element is an object with id,
        // bonus_icon, title and a bonus_list array.
        PlayerClass.Global_BonusList.Clear();
        if (json != null)
        {
            foreach (JSONValue f in json)
            {
                JSONObject gi = JSONObject.Parse(f.ToString());
                ActivityBonusStruct tmp = new ActivityBonusStruct();
                tmp.id = gi["id"].Str;
                tmp.icon = gi["bonus_icon"].Str;
                tmp.name = gi["title"].Str;
                tmp.bonuslist = new List<ActivityBonusItem> ();
                LoadBonusList (gi ["bonus_list"].Array, tmp.bonuslist);
                PlayerClass.Global_BonusList.Add(tmp);
            }

        }
    }
    /// <summary>
    /// Same parsing as LoadActivityBag, but appends to the existing list without clearing it, so a
    /// bag delivered twice appears twice.
    /// </summary>
    public static void AddActivityBag(JSONArray json)
    {
        if (json != null)
        {
            foreach (JSONValue f in json)
            {
                JSONObject gi = JSONObject.Parse(f.ToString());
                ActivityBonusStruct tmp = new ActivityBonusStruct();
                tmp.id = gi["id"].Str;
                tmp.icon = gi["bonus_icon"].Str;
                tmp.name = gi["title"].Str;
                tmp.bonuslist = new List<ActivityBonusItem>();
                LoadBonusList(gi["bonus_list"].Array, tmp.bonuslist);
                PlayerClass.Global_BonusList.Add(tmp);
            }

        }
    }
    /// <summary>
    /// Fills the caller's list in place from objects holding id, type and amount. A null array
    /// leaves it unchanged.
    /// </summary>
    private static void LoadBonusList(JSONArray json, List<ActivityBonusItem> blis)
    {
        if (json != null)
        {
            foreach (JSONValue f in json)
            {
                JSONObject gi = JSONObject.Parse(f.ToString());
                ActivityBonusItem tmp = new ActivityBonusItem();
                tmp.itemid=gi["id"].Str;
                tmp.type = gi["type"].Str;
                tmp.amount = gi["amount"].Str;
                blis.Add(tmp);
            }
        }
    }

	public static void LoadDuplicate(JSONArray json)
	{
		// The duplicate list is cleared only when a payload is given. A null array keeps the
		// previous entries.
		if (json != null) {
			SysConfigClass.Global_DuplicateList.Clear();
			foreach (JSONValue f in json)
			{
				JSONObject gi = JSONObject.Parse (f.ToString ());
				var temp = new StructHeroTower ();
				temp.duplicate_type = gi ["type"].Str;
				temp.duplicate_start_time = gi ["start"].Str;
				temp.duplicate_end_time = gi ["end"].Str;
				// Each entry stores the local timestamp taken at load time next to the server's
				// start and end values, so later code can compare the two clocks.
				temp.duplicate_local_time=UnicodeChange.GetSystemTimestamp().ToString();

				temp.duplicate_difficult_item = new List<StructHeroTowerItem> ();
				foreach (JSONValue giter in gi["items"].Array) {
					JSONArray temp_giter = JSONArray.Parse (giter.ToString ());
					StructHeroTowerItem temp_tIter = new StructHeroTowerItem ();

					temp_tIter.duplicate_id = temp_giter [0].Str;
					temp_tIter.duplicate_stage_id = temp_giter [1].Str;
					temp_tIter.difficulty_level = temp_giter [2].Str;
					temp_tIter.player_level_desc = temp_giter [3].Str;
					temp_tIter.duplicate_desc_1 = temp_giter [4].Str;
					temp_tIter.duplicate_desc_2 = temp_giter [5].Str;
					temp_tIter.duplicate_award = new List<StructHeroTowerAward> ();
					// Entry 6 of each difficulty row is an array of award pairs, each with at
					// least two elements.
					foreach (JSONValue ggiter in temp_giter[6].Array) {
						JSONArray temp_ggiter = JSONArray.Parse (ggiter.ToString ());
						StructHeroTowerAward tmp_award = new StructHeroTowerAward ();
						// Inside each award pair the type comes first and the id second. This is
						// the reverse of the order in which the fields are assigned here.
						tmp_award.award_id = temp_ggiter [1].Str;
						tmp_award.award_type = temp_ggiter [0].Str;

						temp_tIter.duplicate_award.Add (tmp_award);
						SysFunctionClass.TORVEFEN ("------  " + tmp_award.award_id + " ----- " + tmp_award.award_type);
					}
					temp.duplicate_difficult_item.Add (temp_tIter);
					SysFunctionClass.TORVEFEN (" =======  " + temp_tIter.player_level_desc);
				}

				SysFunctionClass.TORVEFEN (" <<<<<<<<<<  " + temp.duplicate_local_time);
				SysConfigClass.Global_DuplicateList.Add (temp);
			}
		}
	}

	/// <summary>
	/// Rebuilds the first-charge bonus list only when a payload is given. Null keeps the old list.
	/// </summary>
	public static void LoadFirstChargeBonus(JSONArray json)
	{
		if(json!=null)
		{
			SysConfigClass.Global_FirstBonus.Clear();
			foreach(JSONValue item in json)
			{
				JSONArray jitem=JSONArray.Parse(item.ToString());
				ActivityBonusItem abi=new ActivityBonusItem();
				// Each row is ordered type, id, amount, so index 1 goes to itemid and index 0 to
				// type.
				abi.itemid=jitem[1].Str;
				abi.type=jitem[0].Str;
				abi.amount=jitem[2].Str;
				SysConfigClass.Global_FirstBonus.Add(abi);
			}
		}
	}
	
	/// <summary>
	/// Replaces the invite info from a four-entry array. Entries 1 and 2 must be integer strings.
	/// </summary>
	public static void LoadInviteShare(JSONArray json) {
		PlayerClass.Global_InviteInfo = new InviteInfo ();
		// The refresh time is taken on the Time.time clock, seconds since startup, so it can only
		// be compared with other Time.time values.
		PlayerClass.InviteInfoRefreshTime = Time.time;
		PlayerClass.Global_InviteInfo = new InviteInfo {
			invite_id = json [0].Str,
			code_used_times = int.Parse (json [1].Str),
			get_bonus_times = int.Parse (json [2].Str),
			invited_code = json [3].Str
		};
	}
	
}
