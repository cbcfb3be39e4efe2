// Stand-in for NGUI's NGUITools: the helpers the game calls to add, remove and show objects.
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab under parent at local position zero, no rotation, scale one, on the parent's layer.
	// A null prefab fails as Instantiate(null) does in the engine.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Place(parent, (GameObject)Object.Instantiate(prefab));
	}

	// An empty child object, placed the same way.
	public static GameObject AddChild(GameObject parent)
	{
		return Place(parent, new GameObject());
	}

	static GameObject Place(GameObject parent, GameObject go)
	{
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	// A GameObject is taken off its parent first, so it is gone from the hierarchy at once.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}
}
