using UnityEngine;

/// <summary>
/// Boss warning: plays an alert and removes itself after 5 seconds.
/// </summary>
public class G_bosTime : MonoBehaviour {
    float curCutTime = 0;
    float MaxCutTime = 5;
	// Use this for initialization
	void Start () {
        curCutTime = 0;
        MusicCtrl.PlayEffect("Boss_Alert");
        
	}
	
	// Update is called once per frame
	void Update () {
        curCutTime += Time.deltaTime;
        if (curCutTime >= MaxCutTime) {

            // Stops the alert sound before destroying the object, so it does not outlast the
            // warning.
            MusicCtrl.StopEffect();
            Destroy(this.gameObject);
        }
        

	}
}
