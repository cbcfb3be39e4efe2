using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cache of Resources.Load results by key, for the battle scene. Keys lists every key asked for
/// in order; hash holds only those whose load found something. Entries loaded with keep survive
/// Clear().
/// </summary>
public class ResourcesManagerClass
{
	private static ResourcesManagerClass instance;

	public List<string> Keys = new List<string>( );
	public Hashtable hash = new Hashtable( );
	private List<string> kept = new List<string>( );

	public static ResourcesManagerClass GetInstance()
	{
		if (instance == null)
		{
			instance = new ResourcesManagerClass();
		}
		return instance;
	}

	public Object Load(string key, string resourcesPath)
	{
		return Load(key, resourcesPath, false);
	}

	/// <summary>
	/// The first load of a key reads resourcesPath; later loads of the same key return the cached
	/// object, whatever path they name.
	/// </summary>
	public Object Load(string key, string resourcesPath, bool keep)
	{
		if (keep && !kept.Contains(key))
		{
			kept.Add(key);
		}
		if (hash.ContainsKey(key))
		{
			return hash[key] as Object;
		}
		if (!Keys.Contains(key))
		{
			Keys.Add(key);
		}
		Object o = Resources.Load(resourcesPath);
		if (o != null)
		{
			hash.Add(key, o);
		}
		return o;
	}

	/// <summary>
	/// Spawns one inactive copy of every cached prefab, so the first real spawn does not stall.
	/// </summary>
	public void InstantiateAllGameObject()
	{
		foreach (string key in Keys)
		{
			GameObject prefab = hash[key] as GameObject;
			if (prefab != null)
			{
				GameObject copy = Object.Instantiate(prefab) as GameObject;
				copy.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Forgets every entry not loaded with keep.
	/// </summary>
	public void Clear()
	{
		for (int i = Keys.Count - 1; i >= 0; i--)
		{
			if (!kept.Contains(Keys[i]))
			{
				hash.Remove(Keys[i]);
				Keys.RemoveAt(i);
			}
		}
	}
}
