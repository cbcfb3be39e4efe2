/*
 * Loads a tutorial prefab by name from the TutorialCenter resources folder and attaches it to the
 * given parent at the parent's origin and unit scale; the local flag is always true, so every call
 * goes through.
 */
using UnityEngine;

public class UITutorialController : MonoBehaviour {

    public static GameObject ShowCurrentTutorial(string tutorialName,GameObject parentTutorial)
    {
        bool p_showTutorial = true;
        if (p_showTutorial)
        {
            return ShowTutorialPop(tutorialName, parentTutorial);
        }
        return null;
    }

    private static GameObject ShowTutorialPop(string tutorialName, GameObject parentTutorial)
    {
        // A name with no prefab returns null; otherwise the instance is named after tutorialName,
        // which UITutorialShow.ExitCurrentTutorial switches on.
        if (Resources.Load("Prefabs/nornetro/TutorialCenter/" + tutorialName))
        {
            GameObject p_newPop = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/nornetro/TutorialCenter/" + tutorialName)) as GameObject;
            p_newPop.transform.parent = parentTutorial.transform;
            p_newPop.transform.localPosition = new Vector3(0f, 0f, -1000f);
            p_newPop.gameObject.name = tutorialName;
            p_newPop.transform.localScale = Vector3.one;
            p_newPop.transform.localPosition = new Vector3(0f, 0f, 0f);
            return p_newPop;
        }
        return null;
    }
}
