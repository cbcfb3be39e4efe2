/*
 * Nested value types: a duplicate record with string times holds a list of items, and each item
 * holds a list of awards. The lists are references, so copies share them, and default values hold
 * null.
 */
using System.Collections.Generic;
public struct StructHeroTower
{
    public string duplicate_type;
    public string duplicate_start_time;
    public string duplicate_end_time;
    public string duplicate_local_time;
    public List<StructHeroTowerItem> duplicate_difficult_item;
}
public struct StructHeroTowerAward
{
    public string award_type;
    public string award_id;
}
public struct StructHeroTowerItem
{
    public string duplicate_id;
    public string duplicate_stage_id;
    public string difficulty_level;
    public string player_level_desc;
    public string duplicate_desc_1;
    public string duplicate_desc_2;
    public List<StructHeroTowerAward> duplicate_award;
}
