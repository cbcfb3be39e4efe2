/*
 * Holds the name and description labels that a reward popup fills in.
 */
using UnityEngine;

public class UIAwardInfo : MonoBehaviour 
{
    public UILabel Name=null;

    public UILabel Description=null;
}
