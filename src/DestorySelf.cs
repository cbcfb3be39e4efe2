/*
 * Shows the game-over diamond display if present, stops each child particle system looping, then
 * destroys this object two seconds later.
 */
using UnityEngine;

public class DestorySelf : MonoBehaviour
{
    void ObjDestory()
    {
        if (UIGameOverController.instanceGameOver != null)
        {
            UIGameOverController.instanceGameOver.ShowDimond();
        }
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            transform.GetChild(i).GetComponent<ParticleSystem>().loop = false;
        }
        Destroy(gameObject, 2f);
    }
}
