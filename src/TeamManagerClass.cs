/*
 * Turns the string-valued rows from SysFunctionClass configuration lookups and from
 * PlayerFunctionClass or PlayerClass player data into typed structs and integer lists. It then
 * combines them into team views: captain skill info, team member id lists and per-member combat
 * numbers. Lookups are chained by ids found in earlier rows; for example, a role's level row
 * supplies the equipment id and skill schedule id that GetTeam passes to the equipment and
 * skill-level lookups. Every numeric field goes through int.Parse or float.Parse, so a blank or
 * non-numeric field throws instead of giving zero. The only state kept here is the static
 * SelectedTeammater; the team, captain id and owned-role list are read from PlayerClass globals on
 * each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamManagerClass
{

    #region Selected Info Define

    /// <summary>
    /// One static slot shared by every caller, so selecting a teammate anywhere replaces the
    /// previous selection for the whole program.
    /// </summary>
    public static Teammater SelectedTeammater;

    #endregion

    #region Captain instant define

    /// <summary>
    /// Converts the level to its decimal text to use as the lookup key, then parses each text field
    /// of the returned row; a field such as "1.5" or "" makes int.Parse throw a FormatException.
    /// </summary>
    public static CaptainStruct GetCaptainUpgradeDetail(int p_Level)
    {
        StructUserLevelProperty p_structProperty = SysFunctionClass.GetCaptainPropertyByLevel(p_Level.ToString());

        CaptainStruct p_cap = new CaptainStruct()
        {
            CaptainLevel = int.Parse(p_structProperty.level),
            CaptainAttackLevel = int.Parse(p_structProperty.atk),
            CaptainHpLevel = int.Parse(p_structProperty.hp),
            CaptainEnhanceExpValue = int.Parse(p_structProperty.exp)
        };
        return p_cap;
    }

    #endregion

    #region Captain skill define

    /// <summary>
    /// Same lookup-then-parse pattern, keyed by the skill id; name and icon are copied as text, and
    /// the ids are parsed.
    /// </summary>
    public static CaptainSkillStruct GetCaptainSkillDetail(int p_Id)
    {
        var p_capSkill = new CaptainSkillStruct();
        StructSkillList p_str_skill = SysFunctionClass.GetSkillPropertyById(p_Id.ToString());
        p_capSkill.SkillId = int.Parse(p_str_skill.s_id);
        p_capSkill.SkillTypeId = int.Parse(p_str_skill.type_id);
        p_capSkill.SkillName = p_str_skill.name;
        p_capSkill.SkillIconName = p_str_skill.icon;
        return p_capSkill;
    }

    /// <summary>
    /// Keyed by skill id plus the level as text. atk and atk_area are parsed as float and the other
    /// fields as int; float.Parse follows the current culture, so how "1.5" parses depends on the
    /// decimal separator in effect.
    /// </summary>
    public static CaptainSkillUpgradeStruct GetCaptainSkillUpgradeDetail(int p_SkillId, string p_SkillLevel)
    {
        var p_capskillupgrade = new CaptainSkillUpgradeStruct();
        StructSkillLevelProperty p_structSkillLevelproperty = SysFunctionClass.GetSkillLevelProperty(p_SkillId.ToString(), p_SkillLevel);
        p_capskillupgrade.SkillId = int.Parse(p_structSkillLevelproperty.s_id);
        p_capskillupgrade.SkillLevel = int.Parse(p_structSkillLevelproperty.level);
        p_capskillupgrade.SkillAttackValue = float.Parse(p_structSkillLevelproperty.atk);
        p_capskillupgrade.SkillAttackArea = float.Parse(p_structSkillLevelproperty.atk_area);
        p_capskillupgrade.SkillAttackAmount = int.Parse(p_structSkillLevelproperty.atk_amount);
        p_capskillupgrade.SkillUpgradePrice = int.Parse(p_structSkillLevelproperty.coins);
        return p_capskillupgrade;
    }

    /// <summary>
    /// Uses the single-key overload of SysFunctionClass.GetSkillLevelProperty, where the schedule
    /// id alone picks a row that already fixes skill and level. The schedule id is stored from the
    /// argument, not read back from the row; GetTeam reaches this method with the ScheduleID taken
    /// from a soldier level row.
    /// </summary>
    public static SkillLevelStruct GetSkillLevelProperty(int p_ScheduleID)
    {
        SkillLevelStruct p_Skill = new SkillLevelStruct();
        StructSkillLevelProperty p_Struct = SysFunctionClass.GetSkillLevelProperty(p_ScheduleID.ToString());
        p_Skill.SkillScheduleID = p_ScheduleID;
        p_Skill.SkillID = int.Parse(p_Struct.s_id);
        p_Skill.SkillLevel = int.Parse(p_Struct.level);
        p_Skill.SkillAtk = float.Parse(p_Struct.atk);
        p_Skill.SkillAtkArea = float.Parse(p_Struct.atk_area);
        p_Skill.SkillAtkAmount = int.Parse(p_Struct.atk_amount);
        p_Skill.SkillUpgrateCoins = int.Parse(p_Struct.coins);
        return p_Skill;
    }


    #endregion

    #region Soldier Instant Function

    /// <summary>
    /// Reads the role's static config row. e_type_id stays a string because HaveThisRole and
    /// equipmentIDtoSoldierID compare it as text against type ids.
    /// </summary>
    public static SoldierStruct GetSoldierDetail(int p_RoleId)
    {
        SoldierStruct p_struct = new SoldierStruct();
        StructRoleListStruct p_socket = SysFunctionClass.GetRoleById(p_RoleId.ToString());
        p_struct.RoleId = int.Parse(p_socket.role_id);
        p_struct.SkillId = int.Parse(p_socket.skill_id);
        p_struct.RoleName = p_socket.name;
        p_struct.RoleProperty = int.Parse(p_socket.property);
        p_struct.RoleIconName = p_socket.icon;
        p_struct.e_type_id = p_socket.equipment_type_id;
        return p_struct;
    }

    /// <summary>
    /// Returns a role's stats at a given level. EquipId and ScheduleID from this row are what
    /// GetTeam and GetFightStructFotID follow to reach the equipment and skill-level tables.
    /// </summary>
    public static SoldierLevelStruct GetCurrentSoldierEnhanceDetailInfo(int p_Id, string p_Level)
    {
        SoldierLevelStruct p_struct = new SoldierLevelStruct();
        StructRoleLevelProperty p_levelStruct = SysFunctionClass.GetRoleLevelProperty(p_Id.ToString(), p_Level);
        p_struct.RoleId = int.Parse(p_levelStruct.role_id);
        p_struct.EquipId = int.Parse(p_levelStruct.e_id);
        p_struct.RoleLevel = int.Parse(p_levelStruct.level);
        p_struct.AttackValue = int.Parse(p_levelStruct.atk);
        p_struct.HpValue = int.Parse(p_levelStruct.hp);
        p_struct.UpgradePrice = int.Parse(p_levelStruct.price);
        p_struct.ScheduleID = int.Parse(p_levelStruct.s_id);
        return p_struct;
    }

    #endregion

    #region Team Instant Function

    /// <summary>
    /// Get the player's captain
    /// </summary>
    /// <returns>0-skillId 1-skill level 2-role id</returns>
    public static List<int> GetPlayerCaptain()
    {
        // The captain's skill id comes from the role config row, while the skill level comes from
        // the player's own copy of the role, so both lookups must succeed before the list is
        // built.
        int p_RoleId = PlayerClass.Global_CaptainId;
        List<int> p_infoList = new List<int>();
        p_infoList.Add(GetSoldierDetail(p_RoleId).SkillId);
        StructPlayerRoleList p_roleDetail = PlayerFunctionClass.GetRoleById(p_RoleId.ToString());
        int p_skillLevel = int.Parse(p_roleDetail.current_skill_level);
        p_infoList.Add(p_skillLevel);
        p_infoList.Add(p_RoleId);
        return p_infoList;
    }

    /// <summary>
    /// Same three-entry layout as GetPlayerCaptain (skill id, skill level, role id), but for the
    /// role id the caller passes instead of the stored captain.
    /// </summary>
    public static List<int> GetPlayerCaptainForID(int roleID)
    {
        List<int> p_infoList = new List<int>();
        p_infoList.Add(GetSoldierDetail(roleID).SkillId);
        StructPlayerRoleList p_roleDetail = PlayerFunctionClass.GetRoleById(roleID.ToString());
        int p_skillLevel = int.Parse(p_roleDetail.current_skill_level);
        p_infoList.Add(p_skillLevel);
        p_infoList.Add(roleID);
        return p_infoList;
    }

    /// <summary>
    /// Get the player's current Team soldier by Id
    /// </summary>
    /// <param name="p_RoleID">the Id of soldier</param>
    /// <returns>
    /// 0-skillId 1-role_level 2-atk_order 3-role_value_added_level 4-current_skill_level
    /// </returns>
    public static List<int> GetPlayerCurrentTeamRole(int p_RoleID)
    {
        List<int> p_InfoList = new List<int>();
        StructPlayerRoleList p_roleDetail = PlayerFunctionClass.GetRoleById(p_RoleID.ToString());
        // The config lookup uses the role_id stored in the player's record rather than the
        // argument. Callers depend on the index layout: GetCurTeamMemberIDList reads index 2, and
        // GetFightStructFotID reads indexes 1 and 3.
        int p_id = int.Parse(p_roleDetail.role_id);
        p_InfoList.Add(GetSoldierDetail(p_id).SkillId);
        p_InfoList.Add(int.Parse(p_roleDetail.role_level));
        p_InfoList.Add(int.Parse(p_roleDetail.atk_order));
        p_InfoList.Add(int.Parse(p_roleDetail.role_value_added_level));
        p_InfoList.Add(int.Parse(p_roleDetail.current_skill_level));
        return p_InfoList;
    }

    /// <summary>
    /// Get the player's current Team soldier's id ,and sort up by the play configure team structure
    /// </summary>
    /// <returns>the list of current team member's id</returns>
    public static List<int> GetTeamMemberIDList()
    {
        List<int> p_IdList = new List<int>();
        for (int i = 0; i < PlayerClass.Global_Team.Count; i++)
        {
            // Each entry is turned to text and parsed back, so any stored value whose ToString is
            // an integer is accepted; the list keeps the stored team order.
            string p_Id = PlayerClass.Global_Team[i].ToString();
            p_IdList.Add(int.Parse(p_Id));
        }
        return p_IdList;
    }


    /// <summary>
    /// Get the player's current team,sort by the curent soldiers atk_order
    /// </summary>
    /// <returns>the list of the current team sorted by atk_order</returns>
    public static List<int> GetCurTeamMemberIDList()
    {
        // The outer loop walks the ranks 1 to Count, and the inner loop picks every member whose
        // atk_order equals that rank. Example: team [A, B, C] with atk_order 2, 3, 1 gives [C, A,
        // B]. A member whose atk_order lies outside 1..Count is left out, and two members sharing
        // a rank both appear, in stored order.
        List<int> p_idList = new List<int>();
        for (int j = 0; j < PlayerClass.Global_Team.Count; j++)
        {
            for (int i = 0; i < PlayerClass.Global_Team.Count; i++)
            {
                int p_id = int.Parse(PlayerClass.Global_Team[i].ToString());
                // Each test calls GetPlayerCurrentTeamRole, so a team of n members costs n × n
                // player and config lookups.
                if (GetPlayerCurrentTeamRole(p_id)[2] == (j + 1))
                    p_idList.Add(p_id);
            }
        }
        return p_idList;
    }

    /// <summary>
    /// Per-member summary filled by GetTeam; Atk can carry the fractional skill attack added there,
    /// while HP is filled from an integer.
    /// </summary>
    public struct SoliderDetail
    {
        public float HP;
        public float Atk;
        public int Level;
        public int Property;
        public string IconName;
    }

    /// <summary>
    /// Get the current team soldier's fight strcut
    /// </summary>
    /// <returns>the list of the current fight struct </returns>
    public static List<SoliderDetail> GetTeam()
    {

        // For each team member the chain runs: config row (property, icon), player record (level),
        // level row (base atk, hp, equipment id, schedule id), skill-level row (skill atk), then
        // equipment info (property value).
        List<SoliderDetail> p_Soldier_List = new List<SoliderDetail>();
        for (int i = 0; i < PlayerClass.Global_Team.Count; i++)
        {
            SoliderDetail p_Solider;
            // The as-cast needs each Global_Team entry to be a string; any other type yields null
            // here, and the int.Parse below then throws, unlike GetTeamMemberIDList, which uses
            // ToString.
            string p_Id = PlayerClass.Global_Team[i] as string;
            SoldierStruct p_SoldierDetail = TeamManagerClass.GetSoldierDetail(int.Parse(p_Id));
            p_Solider.Property = p_SoldierDetail.RoleProperty;
            StructPlayerRoleList p_roleDetail = PlayerFunctionClass.GetRoleById(p_Id);
            string p_roleLevel = p_roleDetail.role_level;
            SoldierStruct p_SoldierProperty = TeamManagerClass.GetSoldierDetail(int.Parse(p_Id));
            string p_propertyValue = p_SoldierProperty.RoleProperty.ToString();
            SoldierLevelStruct p_SoliderInfoDetail = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(int.Parse(p_Id), p_roleLevel);
            string p_EquipId = p_SoliderInfoDetail.EquipId.ToString();
            string p_atkValue = p_SoliderInfoDetail.AttackValue.ToString();
            string p_HpValue = p_SoliderInfoDetail.HpValue.ToString();
            string p_SkillDetailId = p_SoliderInfoDetail.ScheduleID.ToString();
            SkillLevelStruct p_SkillAtk = TeamManagerClass.GetSkillLevelProperty(int.Parse(p_SkillDetailId));
            string p_SkillAtkValue = p_SkillAtk.SkillAtk.ToString();
            EquiptmentStruct p_Equipment = EquipmentClass.GetCurrentEquipInfo(int.Parse(p_EquipId));
            string p_EquipAtkValue = p_Equipment.PropertyValue.ToString();
            p_Solider.HP = int.Parse(p_HpValue);
            // Attack is the level's base atk plus the skill-level atk plus the equipment's
            // PropertyValue, e.g. 120 + 15.5 + 30 = 165.5; HP is the level's hp alone.
            p_Solider.Atk = (float.Parse(p_atkValue) + float.Parse(p_SkillAtkValue) + float.Parse(p_EquipAtkValue));
            p_Solider.Level = int.Parse(p_roleLevel);
            p_Solider.Property = int.Parse(p_propertyValue);
            p_Solider.IconName = p_SoldierDetail.RoleIconName;
            p_Soldier_List.Add(p_Solider);
        }
        return p_Soldier_List;
    }

    public static fightStruct GetFightStructFotID(int RoleId)
    {
        fightStruct fight_Struct = new fightStruct();
        // Index 1 of GetPlayerCurrentTeamRole is the player's role_level, which selects the level
        // row for this role.
        int p_RoleLevel = GetPlayerCurrentTeamRole(RoleId)[1];
        SoldierLevelStruct p_LevelDetail = GetCurrentSoldierEnhanceDetailInfo(RoleId, p_RoleLevel.ToString());
        fight_Struct.EquipId = p_LevelDetail.EquipId;
        fight_Struct.TypeId = EquipmentClass.GetCurrentEquipInfo(p_LevelDetail.EquipId).TypeId;
        int p_equipPropertyValue = EquipmentClass.GetCurrentEquipInfo(p_LevelDetail.EquipId).PropertyValue;
        int p_soliderFinalAtk = 0;
        int p_soliderFinalHp = 0;

        fight_Struct.level = p_LevelDetail.RoleLevel;
        // Attack and HP start from the level row; the value-added bonus is added below.
        fight_Struct.atk = p_LevelDetail.AttackValue + p_soliderFinalAtk;
        fight_Struct.hp = p_LevelDetail.HpValue + p_soliderFinalHp;
        // Index 3 is role_value_added_level. With 0 the bonus is [0, 0]; otherwise the add-level
        // row for this role and level supplies it. Example: a level atk of 100 and an add-level
        // row atk of 20 give atk 120.
        List<int> p_addInfo = GetCurrentRoleLevelAddInfo(RoleId.ToString(), p_LevelDetail.RoleLevel.ToString(), (GetPlayerCurrentTeamRole(RoleId)[3]));
        int p_addAtk = p_addInfo[0];
        int p_addHp = p_addInfo[1];
        fight_Struct.atk += p_addAtk;
        fight_Struct.hp += p_addHp;
        return fight_Struct;
    }
    /// <summary>
    /// must call the method ConvertTypeIdFromTeamCetner to convert the string
    /// </summary>
    /// <param name="typeid">the profession id</param>
    /// <returns>this profession havving the role </returns>
    public static bool HaveThisRole(string typeid)
    {
        // Scans the roles the player owns in list order and stops at the first whose config
        // e_type_id matches; with no owned roles the result is false.
        List<CurHaveRoleInfoStruct> p_RoleList = getCurHaveRoleList();
        for (int i = 0; i < p_RoleList.Count; i++)
        {
            int p_RoleId = p_RoleList[i].role_id;
            string typeString = GetSoldierDetail(p_RoleId).e_type_id;
            // string.Equals is ordinal and case-sensitive, so the id text must match exactly.
            if (typeString.Equals(typeid))
            {
            
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the first owned role whose equipment type equals the type of the given equipment, or
    /// returns -1 when none matches.
    /// </summary>
    public static  int equipmentIDtoSoldierID(int equipmentID)
    {
        EquiptmentStruct p_Equip = EquipmentClass.GetCurrentEquipInfo(equipmentID);
        // TypeId is compared as text, so it must be written the same way as the role's e_type_id;
        // "7" does not match "07".
        string p_typeId = p_Equip.TypeId.ToString();
        List<CurHaveRoleInfoStruct> p_RoleList = getCurHaveRoleList();
        foreach(CurHaveRoleInfoStruct info in p_RoleList)
        {
            int p_RoleId = info.role_id;
            string typeString = GetSoldierDetail(p_RoleId).e_type_id;
            if (p_typeId == typeString)
            {
                return p_RoleId;
            }
        }
        return -1;
    }
    /// <summary>
    /// get addinfomation for current role
    /// </summary>
    /// <param name="id">soldier's id</param>
    /// <param name="level">soldier's level</param>
    /// <param name="addLevel">soldier's addLevel</param>
    /// <returns>[0] is atk,[1] is hp</returns>
    public static List<int> GetCurrentRoleLevelAddInfo(string id, string level, int addLevel)
    {
        // Always returns two entries, [atk, hp]; an addLevel of 0 or below skips the lookup and
        // gives [0, 0].
        List<int> p_InfoList = new List<int>();
        int p_Atk = 0;
        int p_Hp = 0;
        if (addLevel >= 1)
        {
            List<int> p_list = getAddInfo(id, level, addLevel);
            p_Atk = p_list[0];
            p_Hp = p_list[1];
        }
        p_InfoList.Add(p_Atk);
        p_InfoList.Add(p_Hp);
        return p_InfoList;
    }

    private static List<int> getAddInfo(string id, string level, int addLevel)
    {
        List<int> p_InfoList = new List<int>();
        // The row is keyed by role id, role level and added level, all as text.
        var p_levelProperty = SysFunctionClass.GetRoleLevelAddProperty(id, level, addLevel.ToString());
        p_InfoList.Add(int.Parse(p_levelProperty.atk));
        p_InfoList.Add(int.Parse(p_levelProperty.hp));
        return p_InfoList;
    }

    /// <summary>
    /// Builds a parsed copy of each record in PlayerClass.Global_RoleList, keeping its order;
    /// HaveThisRole and equipmentIDtoSoldierID scan this copy.
    /// </summary>
    public static List<CurHaveRoleInfoStruct> getCurHaveRoleList()
    {
        var p_list = new List<CurHaveRoleInfoStruct>();
        foreach (StructPlayerRoleList p_detail in PlayerClass.Global_RoleList)
        {
            CurHaveRoleInfoStruct p_struct;
            p_struct= new CurHaveRoleInfoStruct();
                p_struct.role_id = int.Parse(p_detail.role_id);
                p_struct.current_skill_level = int.Parse(p_detail.current_skill_level);
                p_struct.role_level = int.Parse(p_detail.role_level);
                p_struct.role_value_added_level = int.Parse(p_detail.role_value_added_level);
                p_struct.atk_order = int.Parse(p_detail.atk_order);
            p_list.Add(p_struct);
        }
            return p_list;
    }

    #endregion
}
