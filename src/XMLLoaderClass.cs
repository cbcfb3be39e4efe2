/*
 * Parses one map's XML into a Field appended to CheckPointList. It reads tile sizes from the map
 * element, then handles each objectgroup according to its name attribute. Each private loader
 * turns a group's child objects into roads, enemies, rocks, special walls, thunder and malaria
 * flags, or pickup and army positions. Every loader writes into the last Field in the list, so
 * each one relies on Load having appended that Field first. After the groups, Load computes the
 * map's pixel size and, on every call after the first, chains the new field's OffsetX and the
 * previous field's MoveDistrance from both map widths.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// XML载入类
/// </summary>
public class XMLLoaderClass
{
    /// <summary>
    /// Pixel size of the most recently loaded map, computed at the end of Load as tile size times
    /// tile count.
    /// </summary>
    public float MapWidth;
    public float MapHeight;
    public float TileWidth;
    public float TileHeight;
    public float TileWidthNum;
    public float TileHeightNum;
    /// <summary>
    /// Largest MapWidth seen across all Load calls on this instance.
    /// </summary>
    public float MaxMapWidth;

    /// <summary>
    /// One Field per Load call; every helper writes into the last entry.
    /// </summary>
    public List<Field> CheckPointList = new List<Field>();

    /// <summary>
    /// Static and shared by all instances; each new loader resets it to 1, and it scales the
    /// vertical camera offsets of enemies and the army.
    /// </summary>
    public static float Global_OffsetY = 0;

    public XMLLoaderClass()
    {
        MapWidth = 0;
        MapHeight = 0;

        Global_OffsetY = 1;
    }

    private void _loadRoad(XmlElement E, string name)
    {
        XmlNodeList xmlList = E.ChildNodes;

        foreach (XmlNode xNode in xmlList)
        {
            XmlElement xE = (XmlElement)xNode; //Roads
            // InvariantCulture makes '.' the decimal separator whatever the device locale; a
            // malformed number throws.
            Vector2 roadPos = new Vector2(float.Parse(xE.GetAttribute("x"), CultureInfo.InvariantCulture), float.Parse(xE.GetAttribute("y"), CultureInfo.InvariantCulture));
            RoadClass nRoadClass = new RoadClass(roadPos);
            // 'road' groups give Type 0 and 'sky' groups give Type 1.
            switch (name)
            {
                case "sky":
                    nRoadClass.Type = 1;
                    break;
                default:
                    nRoadClass.Type = 0;
                    break;
            }
            // The first child is taken as the polyline; its points attribute holds space-separated
            // x,y pairs, so '0,0 64,-32' yields (0,0) then (64,-32).
            XmlNode xPNode = xE.FirstChild; //Polyline
            XmlElement xPE = (XmlElement)xPNode;
            string pointStr = xPE.GetAttribute("points");
            string[] plist = pointStr.Split(' ');
            foreach (string p in plist)
            {
                string[] point = p.Split(',');
                float pX = float.Parse(point[0], CultureInfo.InvariantCulture);
                float pY = float.Parse(point[1], CultureInfo.InvariantCulture);

                Vector2 roadPoint = new Vector2(pX, pY);
                nRoadClass.AddPoint(roadPoint);
            }
            CheckPointList[CheckPointList.Count - 1].RoadList.Add(nRoadClass);
        }
    }

    /// <summary>
    /// Each child becomes an enemy entry plus a camera follow point placed below it; pk skips the
    /// monster lookup and lDis marks the entry long-distance.
    /// </summary>
    private void _loadEnemy(XmlElement E, bool pk = false, bool lDis = false)
    {
        XmlNodeList xmlList = E.ChildNodes;
        Vector2 offSet;
        foreach (XmlNode xNode in xmlList)
        {
            XmlElement xE = (XmlElement)xNode;
            // Entries from pk groups keep Number 99 and the -240 offset.
            int nam = 99;
            int nums = 1;
            if (!pk)
            {
                nam = int.Parse(xE.GetAttribute("name"));
                StructMonsterList data = SysFunctionClass.GetMonsterById(nam.ToString());
                Debug.Log(nam);
                // The monster record's is_flyer text is parsed as an int; a value of 2 gives a
                // -160 camera offset, and any other value gives -240, both scaled by
                // Global_OffsetY.
                nums = int.Parse(data.is_flyer);
                if (nums == 2)
                {
                    offSet = new Vector2(0, -160 * Global_OffsetY);
                }
                else
                {
                    offSet = new Vector2(0, -240 * Global_OffsetY);
                }
            }
            else
            {
                offSet = new Vector2(0, -240 * Global_OffsetY);
            }
            float pX = float.Parse(xE.GetAttribute("x"), CultureInfo.InvariantCulture);
            float pY = float.Parse(xE.GetAttribute("y"), CultureInfo.InvariantCulture);
            Vector2 monsterOffset = new Vector2(pX, pY);
            UnitInfoClass newInfo = new UnitInfoClass(monsterOffset, nam);
            if (lDis)
            {
                newInfo.LongDis = true;
            }
            CheckPointList[CheckPointList.Count - 1].EnemyList.Add(newInfo);
            // With Global_OffsetY at 1, an enemy at (500,300) with the -240 offset adds a follow
            // point at (500,60).
            CheckPointList[CheckPointList.Count - 1].CameraFollowPoint.AddObject(newInfo.Position + offSet, false);
        }
    }

    private void _loadElement(XmlElement E, string type)
    {
        XmlNodeList xmlList = E.ChildNodes;
        Vector2 offPos;
        foreach (XmlNode xNode in xmlList)
        {
            XmlElement xE = (XmlElement)xNode;
            offPos = new Vector2(float.Parse(xE.GetAttribute("x"), CultureInfo.InvariantCulture), float.Parse(xE.GetAttribute("y"), CultureInfo.InvariantCulture));
            // Type names not listed here fall through, and the element is ignored.
            switch (type)
            {
                case "sweet":
                    CheckPointList[CheckPointList.Count - 1].SweetList.Add(offPos);
                    break;
                case "heart":
                    CheckPointList[CheckPointList.Count - 1].HeartList.Add(offPos);
                    break;
                case "coin":
                    CheckPointList[CheckPointList.Count - 1].CoinList.Add(offPos);
                    break;
                case "army":
                    offPos = new Vector2(float.Parse(xE.GetAttribute("x"), CultureInfo.InvariantCulture), float.Parse(xE.GetAttribute("y"), CultureInfo.InvariantCulture));
                    // Each army element overwrites SoldiersPosition, so only the last one in the
                    // group is kept; its follow point is flagged true and shifted by
                    // (128,-320*Global_OffsetY).
                    CheckPointList[CheckPointList.Count - 1].SoldiersPosition = offPos;
                    CheckPointList[CheckPointList.Count - 1].CameraFollowPoint.AddObject(offPos+new Vector2(128,-320*Global_OffsetY),true);
                    break;
            }
        }
    }

    private void _loadSpecialWall(XmlElement E)
    {
        XmlNodeList xmlList = E.ChildNodes;
        foreach (XmlNode xNode in xmlList)
        {
            XmlElement xE = (XmlElement)xNode;
            Vector2 wallPos = new Vector2(float.Parse(xE.GetAttribute("x"), CultureInfo.InvariantCulture), float.Parse(xE.GetAttribute("y"), CultureInfo.InvariantCulture));
            // Only the first properties/property match is read, and its value becomes the wall's
            // integer HP.
            XmlNode propertyXmlNode = xNode.SelectSingleNode("properties/property");
            int hp = int.Parse(((XmlElement)propertyXmlNode).GetAttribute("value"));

            SpecialWallClass nWall = new SpecialWallClass(wallPos, hp);
            CheckPointList[CheckPointList.Count - 1].SpecialWallList.Add(nWall);
        }
    }

    private void _loadRock(XmlElement E)
    {
        XmlNodeList xmlList = E.ChildNodes;
        foreach (XmlNode xNode in xmlList)
        {
            XmlElement xE = (XmlElement)xNode;
            Vector2 rockPos = new Vector2(float.Parse(xE.GetAttribute("x"), CultureInfo.InvariantCulture), float.Parse(xE.GetAttribute("y"), CultureInfo.InvariantCulture));
            XmlNode propertyXmlNode = xNode.SelectSingleNode("properties/property");
            // The first property value becomes the rock's damage, parsed as a float.
            float damage = float.Parse(((XmlElement)propertyXmlNode).GetAttribute("value"), CultureInfo.InvariantCulture);

            RockClass nRockClass = new RockClass(rockPos, damage);
            CheckPointList[CheckPointList.Count - 1].RockList.Add(nRockClass);
        }
    }

    private void _loadThunder(XmlElement E)
    {
        XmlNodeList xmlList = E.ChildNodes;
        // An empty group returns early and leaves Thunder and ThunderAtk untouched.
        if (xmlList.Count == 0)
        {
            return;
        }
        // Only the first child's property is read, so one thunder value applies to the whole
        // field.
        XmlNode xNode = E.FirstChild;
        xNode = xNode.SelectSingleNode("properties/property");
        XmlElement proertyE = (XmlElement)xNode;
        CheckPointList[CheckPointList.Count - 1].ThunderAtk = float.Parse(proertyE.GetAttribute("value"), CultureInfo.InvariantCulture);
        CheckPointList[CheckPointList.Count - 1].Thunder = true;
    }

    private void _loadMalaria(XmlElement E)
    {
        // Any child at all turns Malaria on; the children's contents are not read.
        if (E.ChildNodes.Count != 0)
        {
            CheckPointList[CheckPointList.Count - 1].Malaria = true;
        }
    }

    /// <summary>
    /// 载入xml
    /// </summary>
    public void Load(string data)
    {
        SysFunctionClass.SHENGLIZHONG("XML Ready Load!");
        XmlDocument xD = new XmlDocument();
        xD.LoadXml(data);
        SysFunctionClass.SHENGLIZHONG("XML Start Load!");
        // A new Field is appended on every call, so repeated calls build a chain of fields.
        Field Field_A = new Field();
        CheckPointList.Add(Field_A);

        //==========================================

        XmlElement Map = (XmlElement)xD.SelectSingleNode("map");
        TileWidth = float.Parse(Map.GetAttribute("tilewidth"), CultureInfo.InvariantCulture);
        TileHeight = float.Parse(Map.GetAttribute("tileheight"), CultureInfo.InvariantCulture);
        TileHeightNum = float.Parse(Map.GetAttribute("height"), CultureInfo.InvariantCulture);
        TileWidthNum = float.Parse(Map.GetAttribute("width"), CultureInfo.InvariantCulture);

        XmlNodeList objectGroup = xD.SelectNodes("map/objectgroup");

        Field_A.TileWidth = TileWidth;
        Field_A.TileHeight = TileHeight;
        Field_A.TileHeightNum = TileWidthNum;
        Field_A.TileWidthNum = TileWidthNum;

        // This is true from the second call on; MapWidth here still holds the previous map's
        // width, so OffsetX gains the previous field's OffsetX plus half the previous width.
        if (CheckPointList.Count > 1)
        {
            CheckPointList[CheckPointList.Count - 1].OffsetX += CheckPointList[CheckPointList.Count - 2].OffsetX;
            CheckPointList[CheckPointList.Count - 1].OffsetX += MapWidth / 2f;
        }
        foreach (XmlNode xList in objectGroup)
        {
            XmlElement xE = (XmlElement)xList;
            // Groups are dispatched by name, and unrecognised names are skipped.
            switch (xE.GetAttribute("name"))
            {
                case "road":
                case "sky":
                    _loadRoad(xE, xE.GetAttribute("name"));
						SysFunctionClass.SHENGLIZHONG("XML Start Load Road!");
                    break;
                case "monster":
                    _loadEnemy(xE);
						SysFunctionClass.SHENGLIZHONG("XML Start Load Monster!");
                    break;
                case "enemy":
                    _loadEnemy(xE, true, false);
                    break;
                case "enemyb":
                    _loadEnemy(xE, true, true);
                    break;
                case "trip1":
                    _loadRock(xE);
                    break;
                case "trip2":
                    _loadSpecialWall(xE);
                    break;
                case "trip3":
                    _loadThunder(xE);
                    break;
                case "trip4":
                    _loadMalaria(xE);
                    break;
                case "coin":
                case "sweet":
                case "heart":
                case "army":
					SysFunctionClass.SHENGLIZHONG("XML Start Load " + xE.GetAttribute("name").ToString() + "!");
                    _loadElement(xE, xE.GetAttribute("name"));
                    break;
            }
        }

        // A TileWidth of 32 with 50 tiles across gives a MapWidth of 1600.
        MapWidth = TileWidth * TileWidthNum;
        MapHeight = TileHeight * TileHeightNum;

        if (MapWidth > MaxMapWidth)
        {
            MaxMapWidth = MapWidth;
        }
        // The background is placed at the map's horizontal centre.
        Field_A.BackGround = new Vector2(MapWidth / 2f, 0);

        // The new field's OffsetX gains half its own width, and the previous field's MoveDistrance
        // grows by the same amount. With maps 1600 then 2000 wide, the second field's OffsetX
        // rises by 800 + 1000 = 1800 over the first's.
        if (CheckPointList.Count > 1)
        {
            CheckPointList[CheckPointList.Count - 2].MoveDistrance += MapWidth / 2f;
            CheckPointList[CheckPointList.Count - 1].OffsetX += MapWidth / 2f;
        }
        // Final sizes are copied into the field, replacing the tile values assigned before
        // parsing.
        Field_A.MapWidth = MapWidth;
        Field_A.MapHeight = MapHeight;
        Field_A.TileWidth = TileWidth;
        Field_A.TileWidthNum = TileWidthNum;
        Field_A.TileHeight = TileHeight;
        Field_A.TileHeightNum = TileHeightNum;
        SysFunctionClass.SHENGLIZHONG("XML Load Complete!");
    }
}
