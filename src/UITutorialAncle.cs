/*
 * Drives a tutorial pointer that either shows one of two labelled markers (click or drag) or loops
 * a hand animation from one point to another. The drag loop is a chain: a 1-second TweenPosition,
 * a 1-second pause, a snap back to the start, another 1-second pause, then a fresh tween. It
 * repeats until ResetTutorialAncleStation cancels the pending invokes and removes the tween.
 */
using UnityEngine;

public class UITutorialAncle : MonoBehaviour
{

    public GameObject[] TypeAncle;   
    public UILabel[] TypeDes; //  0-  Click    1- Drag
    public GameObject Hand;
    public GameObject Ancle;
    Vector3 fromPosition = Vector3.zero;
    Vector3 toPosition = Vector3.zero;


	// Use this for initialization
	void Start () {
	}

    public void ExitTutorialAncle()
    {
        Destroy(gameObject);
    }


    public void ActiveCurrentTypeAncle(int index,string info)
    {
        // Assumes TypeAncle holds at least two entries and that index is 0 or 1, since
        // TypeDes[index] is set below.
        for (int i = 0; i < 2; i++ )
        {
            if (i == index)
            {
                TypeAncle[i].gameObject.SetActive(true);
            }
            else {
                TypeAncle[i].gameObject.SetActive(false);
            }
        }
        if (Hand.gameObject.activeSelf)
        {
            ResetTutorialAncleStation();
            Hand.gameObject.SetActive(false);
        }

        TypeDes[index].text = info;
    }

    public void ShowDragEffection(Vector3 fromP,Vector3 endP)
    {        
        Hand.gameObject.SetActive(true);
        for (int i = 0; i < 2; i++)
        {
            TypeAncle[i].gameObject.SetActive(false);   
        }
        fromPosition = fromP;
        toPosition = endP;
        _addTweenEffection();
    }

    public void ResetTutorialAncleStation()
    {
        CancelInvoke();
        if(GetComponent<TweenPosition>())
            Destroy(GetComponent<TweenPosition>());
    }

    void _addTweenEffection()
    {
        if (GetComponent<TweenPosition>())
            Destroy(GetComponent<TweenPosition>());
        // Any earlier tween is removed before the new one is added; the new tween's finish
        // callback, _activePressStation, continues the loop.
        TweenPosition p_TweenPosition = gameObject.AddComponent<TweenPosition>();
        p_TweenPosition.from = fromPosition;
        p_TweenPosition.to = toPosition;
        p_TweenPosition.duration = 1f;
        p_TweenPosition.eventReceiver = gameObject;
        p_TweenPosition.callWhenFinished = "_activePressStation";
    }

    void _activePressStation()
    {
        Invoke("_setToStartposition", 1f);
    }

    void _setToStartposition()
    {
        transform.localPosition = fromPosition;
        Invoke("_addTweenEffection", 1f);
    }



}
