using UnityEngine;

/// <summary>
/// Closes itself 1.5 s after Start.
/// </summary>
public class SimplePopController : MonoBehaviour {

    public UILabel label;

    bool cutTimeFlg = false;
    float cutTime = 1.5f;

	// Use this for initialization
	void Start () {
        // The countdown starts at Start, not at creation.
        cutTimeFlg = true;
	}
	
	// Update is called once per frame
	void Update () {
	
        if (cutTimeFlg)
        {
            cutTime -= Time.deltaTime;
            if (cutTime <= 0)
            {
                cutTimeFlg = false;
                Destroy(this.gameObject);
            }
        }

    }
}
