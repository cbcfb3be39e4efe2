using UnityEngine;
using System.Collections.Generic;

public class DelegateManager : MonoBehaviour {

	public delegate void MyDelegate();

	public List<MyDelegate> list = new List<MyDelegate>();

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Only the first pushed delegate runs, once per frame; later ones are stored.
		if (list.Count > 0)
			list[0]();
	}

	public void push (MyDelegate d) {
		list.Add(d);
	}
}
