/*
 * Enlarges this object once at Start for two screen widths: 960 pixels gets sigleScale, 1136 gets
 * doubleScale, which overwrites the first assignment; other widths keep the scale set in the
 * scene.
 */
using UnityEngine;

public class BigAdaptive : MonoBehaviour {
    
    private Vector3 sigleScale = new Vector3(1.2f, 1.2f, 1.1f);
    private Vector3 doubleScale = new Vector3(1.24f, 1.24f, 1.2f);
    private Vector3 threeScale = new Vector3(1.3f, 1.3f, 1.3f);
	// Use this for initialization
	void Start () {
        if (Screen.width == 1136 || Screen.width == 960) {
            this.transform.localScale = sigleScale;
            if (Screen.width == 1136) {
                this.transform.localScale = doubleScale;
            }
            
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
