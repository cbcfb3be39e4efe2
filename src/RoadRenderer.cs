/*
 * Draws a two-point textured line between given endpoints with a LineRenderer added on demand, and
 * places one patch object at each end, rotated to the line's direction. The material must be
 * stored first, through SetLineMaterial or the four-argument overload, because the line's width,
 * tiling and material all read lineMat. Update then shifts the stored vertices by however far the
 * transform moved since the previous frame.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 道路渲染_script_class
/// </summary>
public class RoadRenderer : MonoBehaviour
{
    private LineRenderer line;
    private Material lineMat;

    private List<Vector3> linelist;
    /// <summary>
    /// Position seen on the previous frame; Start seeds it so the first Update shifts nothing.
    /// </summary>
    private Vector3 prepos = Vector3.zero;
    private int lineVectexCount = 1;
    public int RoadID;
    public GameObject SurfaceRepair;

    void Start()
    {
        prepos = transform.position;
    }

    void Update()
    {
        _moveLine();
    }

    private void _moveLine()
    {
        if (transform.position != prepos)
        {
            Vector3 dir = transform.position - prepos;
            if (line != null)
            {
                // Every stored vertex moves by this frame's displacement, so a move from (0,0,0)
                // to (1,2,0) adds (1,2,0) to both ends.
                for (int lineCount = 0; lineCount < lineVectexCount; lineCount++)
                {
                    line.SetPosition(lineCount, linelist[lineCount] + dir);
                    linelist[lineCount] = linelist[lineCount] + dir;
                }
            }
            prepos = transform.position;
        }
    }

    /// <summary>
    /// 设置 LINE RENDERER 位置
    /// </summary>
    public void SetLineRenderer(Vector3 start, Vector3 end, Material mat, bool p = false)
    {
        SetLineMaterial(mat);
        SetLineRenderer(start, end, p);
    }

    public void SetLineMaterial(Material mat)
    {
        lineMat = mat;
    }

    /// <summary>
    /// 设置line renderer
    /// </summary>
    public void SetLineRenderer(Vector3 start, Vector3 end, bool ok = false)
    {
        linelist = new List<Vector3>();
        if (gameObject.GetComponent<LineRenderer>() == null)
        {
            line = gameObject.AddComponent<LineRenderer>();
        }

        lineVectexCount = 1;

        line.material = (lineMat);
        // The width is the texture height over 16, so a 32-pixel-tall texture gives a width of 2.
        float value = lineMat.mainTexture.height / 16f;
        line.SetWidth(value, value);

        line.SetVertexCount(2);
        lineVectexCount = 2;
        linelist.Add(start);
        linelist.Add(end);
        line.SetPosition(0, start);
        line.SetPosition(1, end);

        #region 修补道路缝隙

        float rot = Vector3.Angle(end - start, new Vector3(1, 0, 0));
        // Angle returns only 0 to 180, so downward lines are mirrored: an end at (1,-1) from the
        // origin gives 45, which becomes 315.
        if (end.y < start.y)
        {
            rot = 360 - rot;
        }

        GameObject go = Instantiate(SurfaceRepair, start + new Vector3(0, 0, 0.1f),Quaternion.Euler(0,0,rot)) as GameObject;
        GameObject go2 = Instantiate(SurfaceRepair, end + new Vector3(0, 0, 0.1f), Quaternion.Euler(0, 0, rot)) as GameObject;

        Texture tex = go.renderer.material.mainTexture;
        if (tex != null)
        {
            go.transform.localScale = new Vector3(tex.width/16f*0.1f, tex.height/16f*0.1f, 1);
            go2.transform.localScale = go.transform.localScale;
        }

        RankManager.Instance.StageObjList.Add(go);
        RankManager.Instance.StageObjList.Add(go2);

        #endregion

        // The texture repeats once per width/16 units, so a length of 10 with a 32-pixel-wide
        // texture gives a tiling of 5.
        line.material.SetFloat("_XTiling", Vector3.Distance(start, end) / (lineMat.mainTexture.width / 16f));
    }
}
