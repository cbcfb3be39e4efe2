/*
 * Converts string-valued game records into typed structs and keeps the player's per-type equipment
 * and item lists, all static lists in PlayerClass, in step with the raw owned lists. Static
 * equipment, enhancement-level, item, drop and leader-level records come from SysFunctionClass
 * lookups, and owned equipment rows come from PlayerFunctionClass; numeric columns go through
 * int.Parse. UpdateCurrentObtainedEquiptmentAndItem clears and refills either the equipment lists
 * from Global_EquipmentList or the item lists from Global_ItemList, recording the worn weapon,
 * ring, cloth and cloth buff along the way. GetMaterialforCurrentEquipment and
 * GetTreasureForCurrentEquipment return those same shared lists by type id, so they show the last
 * rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Has no fields of its own; every method is static, and the shared state it touches lives in
/// PlayerClass.
/// </summary>
public class EquipmentClass {
    /// <summary>
    /// Builds the static description of equipment id p_ID. The id is stored as passed and the name
    /// is copied, while each numeric column goes through int.Parse, which throws if the column is
    /// null or not an integer.
    /// </summary>
    static public EquiptmentStruct GetCurrentEquipInfo(int p_ID) {
        EquiptmentStruct GetCurrentEquipInfo;
        GetCurrentEquipInfo = new EquiptmentStruct();

        StructEquipmentListStruct tempStructEquipmentListStruct = SysFunctionClass.GetEquipmentById(p_ID.ToString());

        GetCurrentEquipInfo.EquipId = p_ID;
        // TypeId is the routing key used throughout this class: 1 to 8 select the weapon lists
        // from sword to sickle, 98 the ring lists and 99 the cloth lists.
        GetCurrentEquipInfo.TypeId = int.Parse(tempStructEquipmentListStruct.type_id);
        GetCurrentEquipInfo.Name = tempStructEquipmentListStruct.name;
        GetCurrentEquipInfo.StarLevel = int.Parse(tempStructEquipmentListStruct.star);
        GetCurrentEquipInfo.Property = int.Parse(tempStructEquipmentListStruct.property);
        GetCurrentEquipInfo.PropertyValue = int.Parse(tempStructEquipmentListStruct.property_value);
        GetCurrentEquipInfo.PriceSellValue = int.Parse(tempStructEquipmentListStruct.sell_price);
        GetCurrentEquipInfo.LevelLimit = int.Parse(tempStructEquipmentListStruct.level_limit);
        GetCurrentEquipInfo.ModelId = int.Parse(tempStructEquipmentListStruct.model_id);
        GetCurrentEquipInfo.EvolutionId = int.Parse(tempStructEquipmentListStruct.evolution_id);
        GetCurrentEquipInfo.EvolutionPrice = int.Parse(tempStructEquipmentListStruct.evolution_price);
        GetCurrentEquipInfo.MaxLevel = int.Parse(tempStructEquipmentListStruct.max_level);

        return GetCurrentEquipInfo;
    }

    /// <summary>
    /// Looks up the enhancement row for one equipment id at one level, with the level passed as a
    /// string such as "3". GetCurrentEquiptToShowDetail and the cloth branch of the rebuild both
    /// call it with the owned piece's current level.
    /// </summary>
    static public EquiptmentEnhanceStruct GetCurrentEquiptEnhanceDetail(int p_Id, string p_Level) {
        EquiptmentEnhanceStruct GetCurrentEquiptEnhanceDetail;
        GetCurrentEquiptEnhanceDetail = new EquiptmentEnhanceStruct();

        StructEquipmentLevelAdded tempStructEquipmentLevelAdded = SysFunctionClass.GetEquipmentByIdAndLevel(p_Id.ToString(), p_Level);
        // A null id means the lookup found no row for that id and level. Every field is then set
        // to 0 instead of being parsed, so callers get an added value of 0 rather than an
        // exception.
        if (tempStructEquipmentLevelAdded.id == null)
        {
            GetCurrentEquiptEnhanceDetail.EquitId = 0;
            GetCurrentEquiptEnhanceDetail.EquitLevel = 0;
            GetCurrentEquiptEnhanceDetail.EquitAdded = 0;
            GetCurrentEquiptEnhanceDetail.EquitProficiency = 0;
            GetCurrentEquiptEnhanceDetail.EnhancePtValue = 0;
            GetCurrentEquiptEnhanceDetail.EnhancePriceValue = 0;
            GetCurrentEquiptEnhanceDetail.EnhanceRedRecord = 0;

        }
        else
        {
            // Example: a row with added "40" yields EquitAdded 40, which
            // GetCurrentEquiptToShowDetail reports as PropertyValue and the rebuild uses as the
            // cloth buff amount.
            GetCurrentEquiptEnhanceDetail.EquitId = int.Parse(tempStructEquipmentLevelAdded.id);
            GetCurrentEquiptEnhanceDetail.EquitLevel = int.Parse(tempStructEquipmentLevelAdded.level);
            GetCurrentEquiptEnhanceDetail.EquitAdded = int.Parse(tempStructEquipmentLevelAdded.added);
            GetCurrentEquiptEnhanceDetail.EquitProficiency = int.Parse(tempStructEquipmentLevelAdded.exp);
            GetCurrentEquiptEnhanceDetail.EnhancePtValue = int.Parse(tempStructEquipmentLevelAdded.pt);
            GetCurrentEquiptEnhanceDetail.EnhancePriceValue = int.Parse(tempStructEquipmentLevelAdded.price);
            GetCurrentEquiptEnhanceDetail.EnhanceRedRecord = int.Parse(tempStructEquipmentLevelAdded.redcard);
        }


        return GetCurrentEquiptEnhanceDetail;
    }

    /// <summary>
    /// Reads one owned equipment row by its per-instance id p_sId, which comes back as SpecialID.
    /// EquitId holds the static equipment id that GetCurrentEquipInfo expects, and the two ids are
    /// not interchangeable.
    /// </summary>
    static public ObtainedEquiptmentStruct GetCurrentObtainedEquiptEnhanceDetail(int p_sId) {
        ObtainedEquiptmentStruct GetCurrentObtainedEquiptEnhanceDetail;
        GetCurrentObtainedEquiptEnhanceDetail = new ObtainedEquiptmentStruct();


        StructPlayerEquipmentList tempStructPlayerEquipmentList = PlayerFunctionClass.GetEquipmentBySid(p_sId.ToString());

        GetCurrentObtainedEquiptEnhanceDetail.EquitId = int.Parse(tempStructPlayerEquipmentList.equipment_id);
        GetCurrentObtainedEquiptEnhanceDetail.EquitLevel = int.Parse(tempStructPlayerEquipmentList.equipment_level);
        GetCurrentObtainedEquiptEnhanceDetail.ExpValue = int.Parse(tempStructPlayerEquipmentList.current_equipment_exp);
        GetCurrentObtainedEquiptEnhanceDetail.Amount = int.Parse(tempStructPlayerEquipmentList.amount);
        // Status comes from used_status. The rebuild treats 1 as the piece in use when it records
        // the current weapon, ring and cloth.
        GetCurrentObtainedEquiptEnhanceDetail.Status = int.Parse(tempStructPlayerEquipmentList.used_status);
        GetCurrentObtainedEquiptEnhanceDetail.SpecialID = int.Parse(tempStructPlayerEquipmentList.id);


        return GetCurrentObtainedEquiptEnhanceDetail;
    }

    /// <summary>
    /// Empties all eleven equipment lists, including the combined weapon list. The rebuild only
    /// appends, so without this step each call would add every owned piece again.
    /// </summary>
    static public void ClearCurrentObtainedEquipment() {
        PlayerClass.Global_allWeaponList.Clear();
        PlayerClass.Global_SwordList.Clear();
        PlayerClass.Global_LongBowList.Clear();
        PlayerClass.Global_PikeList.Clear();
        PlayerClass.Global_StaffList.Clear();
        PlayerClass.Global_TachiList.Clear();
        PlayerClass.Global_SpearList.Clear();
        PlayerClass.Global_GlovesList.Clear();
        PlayerClass.Global_SickleList.Clear();
        PlayerClass.Global_RingList.Clear();
        PlayerClass.Global_ClothList.Clear();
    }

    /// <summary>
    /// Empties the general enhance-item list and the ten per-type ones, for the same reason: the
    /// item rebuild only appends.
    /// </summary>
    static public void ClearCurrentObtainedItem() {
        PlayerClass.Global_EnhanceTeasure.Clear();
        PlayerClass.Global_SwordEnhanceTreasure.Clear();
        PlayerClass.Global_LongBowEnhanceTreasure.Clear();
        PlayerClass.Global_PikeEnhanceTreasure.Clear();
        PlayerClass.Global_StaffEnhanceTreasure.Clear();
        PlayerClass.Global_TachEnhanceTreasure.Clear();
        PlayerClass.Global_SpearEnhanceTreasure.Clear();
        PlayerClass.Global_GlovesEnhanceTreasure.Clear();
        PlayerClass.Global_SickleEnhanceTreasure.Clear();
        PlayerClass.Global_RingEnhanceTreasure.Clear();
        PlayerClass.Global_ClothEnhanceTreasure.Clear();
    }

    /// <summary>
    /// Passes p_Index straight through, so calling it with 2 rebuilds the item lists despite its
    /// name.
    /// </summary>
    static public void UpdateCurrentObtainedEquiptment( int p_Index) {
        UpdateCurrentObtainedEquiptmentAndItem(p_Index);
    }

    /// <summary>
    /// p_Index 1 clears and refills the equipment lists, and p_Index 2 does the same for the item
    /// lists. Any other value clears nothing and still walks Global_EquipmentList, but the id and
    /// type are read only when the index is 1, so the type stays 0 and nothing is added.
    /// </summary>
    static public void UpdateCurrentObtainedEquiptmentAndItem(int p_Index) {
        if (p_Index == 1)
        {
            ClearCurrentObtainedEquipment();
        }
        else if (p_Index == 2)
        {
            ClearCurrentObtainedItem();
        }

        if (p_Index == 2)
        {
            // Each owned item is classified through its static item record. Type id 2 goes to the
            // list picked by item_value1, type 0 goes to the general list, and all other types get
            // -1.
            foreach (StructPlayerItemList tempStructPlayerItemList in PlayerClass.Global_ItemList)
            {

                int tempEquiptID = 0;
                tempEquiptID = int.Parse(tempStructPlayerItemList.item_id);
                int tempPropertyType = 0;

                // Each GetSystemBuffData call looks up and parses the record again. Example: an
                // item of type 2 whose item_value1 is "5" gets property type 5 and lands in
                // Global_TachEnhanceTreasure.
                if (GetSystemBuffData(tempEquiptID).TypeID == 2)
                {
                    tempPropertyType = GetSystemBuffData(tempEquiptID).ItemValue1;

                }
                else
                {
                    if (GetSystemBuffData(tempEquiptID).TypeID == 0)
                    {
                        tempPropertyType = 0;

                    }
                    else
                    {
                        tempPropertyType = -1;
                    }
                }

                // Values with no case, such as -1 or an item_value1 of 9, leave the item out of
                // every list.
                switch (tempPropertyType)
                {
                    case 0:
                        PlayerClass.Global_EnhanceTeasure.Add(tempStructPlayerItemList);
                        break;
                    case 1:
                        PlayerClass.Global_SwordEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 2:
                        PlayerClass.Global_LongBowEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 3:
                        PlayerClass.Global_PikeEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 4:
                        PlayerClass.Global_StaffEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 5:
                        PlayerClass.Global_TachEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 6:
                        PlayerClass.Global_SpearEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 7:
                        PlayerClass.Global_GlovesEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 8:
                        PlayerClass.Global_SickleEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 98:
                        PlayerClass.Global_RingEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                    case 99:
                        PlayerClass.Global_ClothEnhanceTreasure.Add(tempStructPlayerItemList);
                        break;
                }


            }
        }
        else
        {
            foreach (StructPlayerEquipmentList tempStructPlayerEquipmentList in PlayerClass.Global_EquipmentList)
            {
                int tempEquipID = 0;
                if (p_Index == 1)
                {
                    tempEquipID = int.Parse(tempStructPlayerEquipmentList.equipment_id);
                }

                int tempEquipType = 0;
                if (p_Index == 1)
                {
                    // TypeId decides whether this piece can be the worn weapon, ring or cloth and
                    // which lists receive it below. tempSID is the owned row's own id, the key
                    // GetCurrentEquiptToShowDetail needs to read Status.
                    tempEquipType = GetCurrentEquipInfo(tempEquipID).TypeId;
                    int tempSID = int.Parse(tempStructPlayerEquipmentList.id);
                    // Every type id below 98 counts as a weapon here. If more than one owned piece
                    // has Status 1, the last one in list order wins. If none does, nothing here
                    // changes Global_CurrentWeaponId.
                    if (tempEquipType < 98)
                    {
                        if (GetCurrentEquiptToShowDetail(tempSID).Status == 1)
                        {
                            PlayerClass.Global_CurrentWeaponId = tempEquipID;
                        }
                    }
                    else
                    {
                        if (tempEquipType == 98)
                        {
                            if (GetCurrentEquiptToShowDetail(tempSID).Status == 1)
                            {
                                PlayerClass.Global_CurrentRingId = tempEquipID;
                            }
                        }
                        else
                        {
                            if (tempEquipType == 99)
                            {
                                // The cloth's enhancement row is read at its owned level. When no
                                // row exists, EquitAdded is 0, so the buff amount becomes 0.
                                EquiptmentEnhanceStruct tempEquiptmentEnhanceStruct = GetCurrentEquiptEnhanceDetail(tempEquipID, tempStructPlayerEquipmentList.equipment_level);
                                EquiptmentToShowStruct tempEquiptmentToShowStruct = GetCurrentEquiptToShowDetail(tempSID);
                                if (tempEquiptmentToShowStruct.Status == 1)
                                {
                                    PlayerClass.Global_CurrentClothId = tempEquipID;

                                    PrincessBuff tempClothBuff = new PrincessBuff();

                                    // Property comes from the static equipment record: codes 3 to
                                    // 6 map to HP, ATK, ElementA and ElementB, and any other code
                                    // stores int.MinValue as the buff type.
                                    switch (tempEquiptmentToShowStruct.Property)
                                    {
                                        case 3:
                                            tempClothBuff.buffType = (int)ClothBuffRework.HP  ;
                                            break;

                                        case 4:
                                            tempClothBuff.buffType = (int)ClothBuffRework.ATK ;
                                            break;

                                        case 5:
                                            tempClothBuff.buffType = (int)ClothBuffRework.ElementA;
                                            break;
                                        case 6:
                                            tempClothBuff.buffType = (int)ClothBuffRework.ElementB;
                                            break;
                                        default:
                                            tempClothBuff.buffType = int.MinValue;
                                            break;

                                    }

                                    // The amount is the level's added value. For example, a cloth
                                    // whose level row has added 40 gives num 40.
                                    tempClothBuff.num = tempEquiptmentEnhanceStruct.EquitAdded;

                                    SysFunctionClass.TORVEFEN("EquitAdded : "+tempEquiptmentEnhanceStruct.EquitAdded.ToString());
                                    SysFunctionClass.TORVEFEN("buffType : "+tempClothBuff.buffType.ToString());

                                    // Slot 0 is assigned, not appended, so Global_ClothBuffQueue
                                    // must already hold an element at index 0. Only the last worn
                                    // cloth found in the loop remains there.
                                    PlayerClass.Global_ClothBuffQueue[0] = tempClothBuff;

                                }
                            }
                        }
                    }
                }

                // Weapon types 1 to 8 go into the combined weapon list here and again into their
                // own list in the next switch. Each weapon therefore sits in two lists, rings and
                // cloths sit in one, and type 0 or unknown types go nowhere.
                switch (tempEquipType)
                {
                    case 1:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;

                    case 2:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 3:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 4:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 5:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 6:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 7:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 8:
                        PlayerClass.Global_allWeaponList.Add(tempStructPlayerEquipmentList);
                        break;

                }


                switch (tempEquipType)
                {
                    case 1:
                        PlayerClass.Global_SwordList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 2:
                        PlayerClass.Global_LongBowList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 3:
                        PlayerClass.Global_PikeList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 4:
                        PlayerClass.Global_StaffList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 5:
                        PlayerClass.Global_TachiList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 6:
                        PlayerClass.Global_SpearList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 7:
                        PlayerClass.Global_GlovesList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 8:
                        PlayerClass.Global_SickleList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 98:
                        PlayerClass.Global_RingList.Add(tempStructPlayerEquipmentList);
                        break;
                    case 99:
                        PlayerClass.Global_ClothList.Add(tempStructPlayerEquipmentList);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the shared PlayerClass list itself for the equipment's type, so its contents are
    /// those of the last rebuild with index 1, and any change the caller makes affects the global
    /// list. An unknown type id gives null.
    /// </summary>
    static public List<StructPlayerEquipmentList> GetMaterialforCurrentEquipment(int p_ID) {
        int tempTypeID = GetCurrentEquipInfo(p_ID).TypeId;
        switch (tempTypeID)
        {
            case 1:
                return PlayerClass.Global_SwordList;

            case 2:
                return PlayerClass.Global_LongBowList;

            case 3:
                return PlayerClass.Global_PikeList;

            case 4:
                return PlayerClass.Global_StaffList;

            case 5:
                return PlayerClass.Global_TachiList;

            case 6:
                return PlayerClass.Global_SpearList;

            case 7:
                return PlayerClass.Global_GlovesList;

            case 8:
                return PlayerClass.Global_SickleList;

            case 98:
                return PlayerClass.Global_RingList;

            case 99:
                return PlayerClass.Global_ClothList;

        }
        return null;
    }

    /// <summary>
    /// Uses the same mapping for enhance items, reflecting the last rebuild with index 2. The
    /// general list of type-0 items is not reachable through this method, and an unknown type id
    /// gives null.
    /// </summary>
    static public List<StructPlayerItemList> GetTreasureForCurrentEquipment(int p_ID) {
        int tempTypeID = GetCurrentEquipInfo(p_ID).TypeId;
        switch (tempTypeID)
        {
            case 1:
                return PlayerClass.Global_SwordEnhanceTreasure;

            case 2:
                return PlayerClass.Global_LongBowEnhanceTreasure;

            case 3:
                return PlayerClass.Global_PikeEnhanceTreasure;

            case 4:
                return PlayerClass.Global_StaffEnhanceTreasure;

            case 5:
                return PlayerClass.Global_TachEnhanceTreasure;

            case 6:
                return PlayerClass.Global_SpearEnhanceTreasure;

            case 7:
                return PlayerClass.Global_GlovesEnhanceTreasure;

            case 8:
                return PlayerClass.Global_SickleEnhanceTreasure;

            case 98:
                return PlayerClass.Global_RingEnhanceTreasure;

            case 99:
                return PlayerClass.Global_ClothEnhanceTreasure;

        }
        return null;
    }

    /// <summary>
    /// p_ID is an owned-instance id, not a static equipment id. The owned row supplies the static
    /// id, level, exp, amount and status. The static record supplies name, type, star, property and
    /// max level, and the enhancement row at the owned level supplies proficiency and
    /// PropertyValue. Example: an owned row for equipment 2001 at level 3 pulls the record of 2001
    /// and the enhancement row for 2001 and "3".
    /// </summary>
    static public EquiptmentToShowStruct GetCurrentEquiptToShowDetail(int p_ID) {
        EquiptmentToShowStruct tempEquiptmentToShowStruct;
        tempEquiptmentToShowStruct = new EquiptmentToShowStruct();

        ObtainedEquiptmentStruct tempObtainedEquiptmentStruct = GetCurrentObtainedEquiptEnhanceDetail(p_ID);
        int tempEquiptID = tempObtainedEquiptmentStruct.EquitId;
        EquiptmentStruct tempEquiptmentStruct = GetCurrentEquipInfo(tempEquiptID);
        tempEquiptmentToShowStruct.Equipid = tempEquiptID;
        tempEquiptmentToShowStruct.Name = tempEquiptmentStruct.Name;
        tempEquiptmentToShowStruct.EquitLevel = tempObtainedEquiptmentStruct.EquitLevel;
        EquiptmentEnhanceStruct tempEquiptmentEnhanceStruct = GetCurrentEquiptEnhanceDetail(tempEquiptID, tempEquiptmentToShowStruct.EquitLevel.ToString());

        tempEquiptmentToShowStruct.TypeId = tempEquiptmentStruct.TypeId;
        tempEquiptmentToShowStruct.StarLevel = tempEquiptmentStruct.StarLevel;
        tempEquiptmentToShowStruct.ExpValue = tempObtainedEquiptmentStruct.ExpValue;
        tempEquiptmentToShowStruct.Property = tempEquiptmentStruct.Property;
        tempEquiptmentToShowStruct.EquitProficiency = tempEquiptmentEnhanceStruct.EquitProficiency;
        // PropertyValue is the current level's added value, not the static record's PropertyValue.
        // It is 0 when the level has no enhancement row.
        tempEquiptmentToShowStruct.PropertyValue = tempEquiptmentEnhanceStruct.EquitAdded;
        tempEquiptmentToShowStruct.Status = tempObtainedEquiptmentStruct.Status;
        tempEquiptmentToShowStruct.EquipNum = tempObtainedEquiptmentStruct.Amount;
        tempEquiptmentToShowStruct.maxLevel = tempEquiptmentStruct.MaxLevel;

        return tempEquiptmentToShowStruct;
    }


    /// <summary>
    /// Reads the leader's stats for one level, passed as a string, and parses level, atk, hp and
    /// exp; a non-integer column makes int.Parse throw.
    /// </summary>
    static public LeaderLevelInfo GetLeaderInfoforLevel(string level) {
        StructUserLevelProperty tempStructUserLevelProperty = SysFunctionClass.GetCaptainPropertyByLevel(level);
        return new LeaderLevelInfo()
        {
            level = int.Parse(tempStructUserLevelProperty.level),
            atk = int.Parse(tempStructUserLevelProperty.atk),
            hp = int.Parse(tempStructUserLevelProperty.hp),
            exp = int.Parse(tempStructUserLevelProperty.exp)
        };
    }

    /// <summary>
    /// Returns five amounts in a fixed order, one per listed item id, taken from the player's owned
    /// items.
    /// </summary>
    static public List<int> GetUserBuffDetail() {
        List<int> tempQueue = new List<int>();

        // Prefilling five zeros lets the loop assign by index and leaves 0 for any of the five
        // items the player does not own.
        for (int i = 0; i < 5; i++)
        {
            tempQueue.Add(0);
        }

        foreach (StructPlayerItemList tempStructPlayerItemList in PlayerClass.Global_ItemList)
        {
            int selfNum = int.Parse(tempStructPlayerItemList.item_amount);
            int itemID = int.Parse(tempStructPlayerItemList.item_id);

            // A repeated item id overwrites the earlier amount instead of adding to it, and ids
            // not listed are ignored.
            switch (itemID)
            {
                case 11009:
                    tempQueue[0] = selfNum;
                    break;
                case 11010:
                    tempQueue[1] = selfNum;
                    break;
                case 11011:
                    tempQueue[2] = selfNum;
                    break;
                case 11012:
                    tempQueue[3] = selfNum;
                    break;
                case 19003:
                    tempQueue[4] = selfNum;
                    break;
                default:
                    break;
            }

        }

        return tempQueue;


    }

    /// <summary>
    /// Parses one static item record. ItemValue1 is the field the item rebuild uses to pick a
    /// per-type list when TypeID is 2, and Value comes from item_value2.
    /// </summary>
    static public SystemBuffStruct GetSystemBuffData(int p_BuffID) {
        SystemBuffStruct GetSystemBuffData;
        GetSystemBuffData = new SystemBuffStruct();

        StructItemList tempStructItemList = SysFunctionClass.GetItemById(p_BuffID.ToString());

        GetSystemBuffData.ID = int.Parse(tempStructItemList.item_id);
        GetSystemBuffData.TypeID = int.Parse(tempStructItemList.item_type_id);
        GetSystemBuffData.Name = tempStructItemList.item_name;
        GetSystemBuffData.Value = int.Parse(tempStructItemList.item_value2);
        GetSystemBuffData.StarLevel = int.Parse(tempStructItemList.item_star);
        GetSystemBuffData.IconName = tempStructItemList.item_icon;
        GetSystemBuffData.ItemValue1 = int.Parse(tempStructItemList.item_value1);

        return GetSystemBuffData;

    }

    /// <summary>
    /// Reads one drop record and keeps only its id and type, both parsed with int.Parse.
    /// </summary>
    static public DropChestBoxStruct GetDropChestBoxInfo(int p_BoxID) {
        DropChestBoxStruct GetDropChestBoxInfo;
        GetDropChestBoxInfo = new DropChestBoxStruct();


        StructDropType tempStructDropType = SysFunctionClass.GetDropById(p_BoxID.ToString());

        GetDropChestBoxInfo.ID = int.Parse(tempStructDropType.dropping_id );
        GetDropChestBoxInfo.TypeID = int.Parse(tempStructDropType.dropping_type );


        return GetDropChestBoxInfo;

    }


    /// <summary>
    /// Only the id and type are parsed here; value1 to value3 and star stay as the record's
    /// strings, so non-numeric text in them does not throw.
    /// </summary>
    static public PropertyStruct GetPropertyInfo(string propertyID)
    {
        PropertyStruct temp;
        temp = new PropertyStruct();

        StructItemList tempStructItemList = SysFunctionClass.GetItemById(propertyID.ToString());

        temp.item_id = int.Parse(tempStructItemList.item_id);
        temp.item_type_id = int.Parse(tempStructItemList.item_type_id);
        temp.item_name = tempStructItemList.item_name;
        temp.item_icon = tempStructItemList.item_icon;
        temp.item_value1 = tempStructItemList.item_value1;
        temp.item_value2 = tempStructItemList.item_value2;
        temp.item_value3 = tempStructItemList.item_value3;
        temp.item_star = tempStructItemList.item_star;

        return temp;
    }
}
