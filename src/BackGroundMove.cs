/*
 * Splits a background hierarchy into parallax layers by tag and moves them independently. Start
 * files the root and its direct children into the BG0, BG1, BG2 and other lists, detaches the
 * children so each moves on its own, and records the camera position. Each frame, when the camera
 * has moved, ReverseMove carries BG1 and BG2 along part of the camera's horizontal shift so they
 * appear to scroll slower than the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackGroundMove : MonoBehaviour 
{
    private const float moveSpeed0 = 1.0f;

    private const float moveSpeed1 = 0.3f;

    private const float moveSpeed2 = 0.05f;

    private const float moveSpeedDefault = 1.0f;

    private Camera camera;

    private List<Transform> bg0 = new List<Transform>();

    private List<Transform> bg1 = new List<Transform>();

    private List<Transform> bg2 = new List<Transform>();

    private List<Transform> other = new List<Transform>();

    public static BackGroundMove Instance = null;

    private Vector3 cameraPosition = Vector3.zero;


     static Dictionary<string, int> jl;


    /// <summary>
    /// Sorts this transform and each direct child by tag; the root itself goes into the other list.
    /// </summary>
    void _dfs(Transform trans)
    {
        // Only the root recurses: a child returns after being filed, so grandchildren are never
        // sorted and stay attached to their own parent.
        switch (trans.tag)
        {
            case "BG0":
                bg0.Add(trans);
                break;

            case "BG1":
                bg1.Add(trans);
                break;

            case "BG2":
                bg2.Add(trans);
                break;

            default:
                other.Add(trans);
                break;
        }

        if (trans != transform)
        {
            return;
        }

        for (int i = 0; i < trans.childCount; ++i)
        {
            _dfs(trans.GetChild(i));
        }
    }

    void _remove(Transform trans)
    {
        // The counter goes up and back down, so i stays 0; each pass detaches the current first
        // child until childCount reaches zero.
        for (int i = 0; i < trans.childCount; ++i, --i)
        {
            trans.GetChild(i).parent = null;
        }
    }

    

    public void Move(Vector3 dir)
    {
        for (int i = 0; i < bg0.Count; ++i)
        {
            bg0[i].transform.Translate(dir, Space.World);
        }
        for (int i = 0; i < bg1.Count; ++i)
        {
            bg1[i].transform.Translate(dir * moveSpeed1, Space.World);
        }
        for (int i = 0; i < bg2.Count; ++i)
        {
            bg2[i].transform.Translate(dir * moveSpeed2, Space.World);
        }
        for (int i = 0; i < other.Count; ++i)
        {
            other[i].transform.Translate(dir, Space.World);
        }
    }

    public void ReverseMove(Vector3 dir)
    {
        // A layer moved by part of the camera's x shift drifts on screen by the rest: a camera
        // move of +10 moves BG1 by 7 and BG2 by 9.5, so they slide back 3 and 0.5. Vertical camera
        // motion is ignored.
        for (int i = 0; i < bg1.Count; ++i)
        {
            bg1[i].transform.Translate(new Vector3(dir.x * 0.7f, 0, 0), Space.World);
        }
        for (int i = 0; i < bg2.Count; ++i)
        {
            bg2[i].transform.Translate(new Vector3(dir.x * 0.95f, 0, 0), Space.World);
        }
       
    }

    private void Start()
    {
        // Sorting must run before detaching, since after _remove the root has no children left to
        // find.
        _dfs(transform);
        _remove(transform);
        Instance = this;
        tag = "Background";
        camera = Camera.mainCamera;
        cameraPosition = camera.transform.position;
    }

    private void Update()
    {
        if (cameraPosition != camera.transform.position)
        {
            ReverseMove(camera.transform.position - cameraPosition);
            cameraPosition = camera.transform.position;
        }
    }
}
