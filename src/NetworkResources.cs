using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NetworkRes
{
	/// <summary>
	/// Asset bundles from the resource server. Load* start a download that goes through the
	/// engine's version cache; Push* keep the downloaded bundle for the battle scene; Check* tell
	/// whether the version the config names is already cached (null / true = nothing to download).
	/// Equipment and monsters have one bundle per model id; music, backgrounds and stage XML have
	/// one per world, the first part of a stage's background type ("2-3" is world 2).
	/// </summary>
	public class NetworkResources
	{
		private static NetworkResources instance;

		public string downloadPath = SysConfigClass.HttpResources;

		public AssetBundle Music;
		public AssetBundle XMLs;
		public AssetBundle Backgrounds;
		public Hashtable Monsters = new Hashtable( );
		public Hashtable Equipments = new Hashtable( );

		public static NetworkResources GetInstance()
		{
			if (instance == null)
			{
				instance = new NetworkResources();
			}
			return instance;
		}

		/// <summary>
		/// Unloads every kept bundle and starts over with an empty instance.
		/// </summary>
		public static void Clear()
		{
			if (instance == null)
			{
				return;
			}
			unload(instance.Music);
			unload(instance.XMLs);
			unload(instance.Backgrounds);
			foreach (object b in instance.Monsters.Values)
			{
				unload(b);
			}
			foreach (object b in instance.Equipments.Values)
			{
				unload(b);
			}
			instance = null;
		}

		private static void unload(object o)
		{
			AssetBundle bundle = o as AssetBundle;
			if (bundle != null)
			{
				bundle.Unload(false);
			}
		}

		private string equipmentPath(string modelId)
		{
			return downloadPath + "Equip/" + modelId + ".assetbundle";
		}

		private string monsterPath(string modelId)
		{
			return downloadPath + "Monster/" + modelId + ".assetbundle";
		}

		private string musicPath(int world)
		{
			return downloadPath + "Music/" + world + ".assetbundle";
		}

		private string backgroundPath(int world)
		{
			return downloadPath + "Background/" + world + ".assetbundle";
		}

		private string xmlPath(int world)
		{
			return downloadPath + "XML/" + world + ".assetbundle";
		}

		/// <summary>
		/// The world is read the way RankManager reads it, so game modes with fixed backgrounds
		/// (PK, escort) get their own world's bundles.
		/// </summary>
		private int stageWorld(int stageId)
		{
			return int.Parse(SysFunctionClass.GetStage_bg_typeByID(stageId.ToString()).Split('-')[0]);
		}

		public WWW LoadEquipment(string modelId, int version)
		{
			return WWW.LoadFromCacheOrDownload(equipmentPath(modelId), version);
		}

		public WWW LoadMonster(string modelId, int version)
		{
			return WWW.LoadFromCacheOrDownload(monsterPath(modelId), version);
		}

		public WWW LoadMusic(int stageId, int version)
		{
			return WWW.LoadFromCacheOrDownload(musicPath(stageWorld(stageId)), version);
		}

		public WWW LoadStage(int stageId, int version)
		{
			return WWW.LoadFromCacheOrDownload(backgroundPath(stageWorld(stageId)), version);
		}

		public WWW LoadXML(int stageId, int version)
		{
			return WWW.LoadFromCacheOrDownload(xmlPath(stageWorld(stageId)), version);
		}

		public WWW LoadMusicByWorld(int world)
		{
			return WWW.LoadFromCacheOrDownload(musicPath(world), PlayerClass.Global_Config_Assetboundle_Version_Music);
		}

		public WWW LoadStageByWorld(int world)
		{
			return WWW.LoadFromCacheOrDownload(backgroundPath(world), PlayerClass.Global_Config_Assetboundle_Version_Background);
		}

		public WWW LoadXMLByWorld(int world)
		{
			return WWW.LoadFromCacheOrDownload(xmlPath(world), PlayerClass.Global_Config_Assetboundle_Version_Xml);
		}

		public void PushEquipment(WWW www, string modelId)
		{
			Equipments[modelId] = www.assetBundle;
		}

		public void PushMonster(WWW www, string modelId)
		{
			Monsters[modelId] = www.assetBundle;
		}

		public void PushMusic(WWW www)
		{
			Music = www.assetBundle;
		}

		public void PushStage(WWW www)
		{
			Backgrounds = www.assetBundle;
		}

		public void PushXML(WWW www)
		{
			XMLs = www.assetBundle;
		}

		/// <summary>
		/// The equipment prefab equipId from the kept bundle of modelId, or null. Callers
		/// instantiate it themselves.
		/// </summary>
		public GameObject GetEquipment(string modelId, string equipId)
		{
			AssetBundle bundle = Equipments[modelId] as AssetBundle;
			if (bundle == null)
			{
				return null;
			}
			return bundle.Load(equipId, typeof(GameObject)) as GameObject;
		}

		/// <summary>
		/// Model ids of the configured cloth (SysConfigClass.Global_Cloth_Asset) not cached at the
		/// config's equipment version, or null when all are.
		/// </summary>
		public int[] CheckCurrentVersionEquipment()
		{
			List<int> missing = new List<int>( );
			foreach (int modelId in SysConfigClass.Global_Cloth_Asset)
			{
				if (!Caching.IsVersionCached(equipmentPath(modelId.ToString()), PlayerClass.Global_Config_Assetboundle_Version_Equipment))
				{
					missing.Add(modelId);
				}
			}
			return missing.Count == 0 ? null : missing.ToArray();
		}

		/// <summary>
		/// Model ids of the world's monsters (SysConfigClass.Global_Map_Monster_Asset) not cached at
		/// the config's monster version, or null when all are.
		/// </summary>
		public int[] CheckCurrentWorldMonster(int world)
		{
			List<int> monsters = SysConfigClass.Global_Map_Monster_Asset[world.ToString()] as List<int>;
			if (monsters == null)
			{
				return null;
			}
			List<int> missing = new List<int>( );
			foreach (int modelId in monsters)
			{
				if (!Caching.IsVersionCached(monsterPath(modelId.ToString()), PlayerClass.Global_Config_Assetboundle_Version_Moster))
				{
					missing.Add(modelId);
				}
			}
			return missing.Count == 0 ? null : missing.ToArray();
		}

		public bool CheckCurrentWorldMusic(int world)
		{
			return Caching.IsVersionCached(musicPath(world), PlayerClass.Global_Config_Assetboundle_Version_Music);
		}

		public bool CheckCurrentWorldBackGround(int world)
		{
			return Caching.IsVersionCached(backgroundPath(world), PlayerClass.Global_Config_Assetboundle_Version_Background);
		}

		public bool CheckXMLByWorld(int world)
		{
			return Caching.IsVersionCached(xmlPath(world), PlayerClass.Global_Config_Assetboundle_Version_Xml);
		}

		public bool CheckCurrentStageMusic(int stageId)
		{
			return CheckCurrentWorldMusic(stageWorld(stageId));
		}

		public bool CheckCurrentStageBackGround(int stageId)
		{
			return CheckCurrentWorldBackGround(stageWorld(stageId));
		}
	}
}
