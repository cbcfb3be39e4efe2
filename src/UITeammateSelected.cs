/*
 * Handles a click on one teammate entry: it moves the shared selection frame held by
 * UIMemberBuffSelect to this entry, plays a flip-in rotation and records this teammate as the
 * selection.
 */
using UnityEngine;

public class UITeammateSelected : MonoBehaviour
{
    public UISprite SelectedFrame;
    public UIMemberBuffSelect SelectCollaborators;
    private UIEventListener currentEventHandle;
    
	void Start ()
    {
        currentEventHandle = transform.GetComponent<UIEventListener>();
        currentEventHandle.onClick = SelectCurrentFriend;
	}

    void SelectCurrentFriend(GameObject pt)
    {
        UITeammaterInfo CurrentData = GetComponent<UITeammaterInfo>();
        // Clicks made with two or more touches are ignored; while the tutorial pointer shows, only
        // the entry with Order 0 can be picked.
        if (Input.touchCount < 2)
        {
            if (CurrentData.Order == 0 || !SelectCollaborators.TutorialAncleShow)
            {
                // Hiding the frame recorded on the shared controller keeps a single frame visible.
                if (SelectCollaborators.LastSelectedFrame != null)
                {
                    SelectCollaborators.LastSelectedFrame.gameObject.SetActive(false);
                }
                SelectCollaborators.LastSelectedFrame = SelectedFrame;
                SelectCollaborators.LastSelectedFrame.gameObject.SetActive(true);
                _showFrameEffects(SelectCollaborators.LastSelectedFrame.gameObject);
                SelectCollaborators.SelectTeammater = CurrentData.CurrentTeammaterInfo;
                SelectCollaborators.TeammaterSelected = true;
                if (SelectCollaborators.TutorialAncleShow)
                {
                    SelectCollaborators.TurnTutorialAnclePosition();
                }
            }
        }
    }

    void _showFrameEffects(GameObject pg)
    {
        // Replacing any running tween makes repeated clicks restart the Y turn from 90 to 0
        // degrees over 0.3 seconds.
        if (pg.GetComponent<TweenRotation>())
        {
            Destroy(pg.GetComponent<TweenRotation>());
        }

        TweenRotation tmp = pg.AddComponent<TweenRotation>();
        tmp.from = new Vector3(0, 90f, 0);
        tmp.to = Vector3.zero;
        tmp.duration = 0.3f;
    }
}
