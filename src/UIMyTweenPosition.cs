/*
 * Places the object at from on Start and, 0.3 seconds later, sends callWhenFinished to
 * eventReceiver with this component as argument, whether or not any movement has happened. Motion
 * starts only when StartMoveflg is set: each frame the object moves a deltaTime × 6 fraction of
 * the way toward to, and it snaps there once within 5 units.
 */
using UnityEngine;

public class UIMyTweenPosition : MonoBehaviour {
    public Vector3 from;
    public Vector3 to;
    public string callWhenFinished;
    public GameObject eventReceiver;

    public bool StartMoveflg = false;

	// Use this for initialization
    void Start()
    {
       transform.localPosition = from;

       Invoke("activeNext", 0.3f);
    }

    void Update()
    {
        if (StartMoveflg)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, to, Time.deltaTime * 6f);
            if (Vector3.Distance(transform.localPosition, to) <= 5f)
            {
                transform.localPosition = to;
                StartMoveflg = false;
            }
        }
    }

    void activeNext()
    {
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
