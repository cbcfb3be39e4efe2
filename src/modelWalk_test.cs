/*
 * Walks a model along a route made of segments of 2D waypoints at z -50. setNewRoad copies the
 * route, places the model at its first point and starts the first leg. walk then moves it a fixed
 * step each frame, and on arrival goToNewRoad starts the next leg or jumps to the start of the
 * next segment. Each leg also turns the model toward its heading through turnRound, and after the
 * last point faceToCamera turns it to 180°.
 */
using UnityEngine;
using System.Collections.Generic;

public class modelWalk_test : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        turnRound();
        walk();

        faceToCamera();
    }

    #region moveAlgorithm
    /// <param name="rlist">参与计算的节点</param>
    /// <param name="flg">false 倒序,true正序</param>
    public void setNewRoad(List<List<Vector2>> rlist, bool flg)
    {
        //角色正在移动中，不允许改变行动方向
        if (startWalk)
        {
            return;
        }


        //模式倒序
        curN = 0;
        curBN = 0;
        roadlist.Clear();

        // When flg is false, both the segment order and the points in each segment are reversed.
        // rlist.Reverse reverses the caller's outer list in place, while the inner lists are
        // copied before reversing. rlist must hold at least one segment with a point, since
        // roadlist[0] is read unconditionally.
        if (!flg)//false 倒序
        {
            rlist.Reverse();
            for (int i = 0; i < rlist.Count; i++)
            {
                List<Vector2> tlist = new List<Vector2>();
                tlist.AddRange(rlist[i]);
                tlist.Reverse();
                roadlist.Add(tlist);
            }
        }
        else
        {
            for (int i = 0; i < rlist.Count; i++)
            {
                List<Vector2> tlist = new List<Vector2>();
                tlist.AddRange(rlist[i]);
                roadlist.Add(tlist);
            }
        }

        curRoadList.Clear();
        curRoadList.AddRange(roadlist[0]);
        transform.localPosition = new Vector3(curRoadList[curN].x, curRoadList[curN].y, -50);
        curN += 1;
        goToNewRoad();//curN=1
    }

    private List<List<Vector2>> roadlist = new List<List<Vector2>>();
    private List<Vector2> curRoadList = new List<Vector2>();

    private float speed = 2f;

    private void addNewRoad(Vector2 fromv, Vector2 tov)
    {
        toV2 = tov;

        myAm.SetInteger("state", 2);
        //如果路径原因移动角色位置，此处修改
        transform.localPosition = new Vector3(fromv.x, fromv.y, -50);

        Vector2 aa = new Vector2(fromv.x + 1024, fromv.y + 1024);
        Vector2 bb = new Vector2(tov.x + 1024, tov.y + 1024);
        // The heading is measured from +y toward +x, and the +1024 offsets cancel out. For
        // example, a leg from (0,0) to (10,0) gives 90°, and one to (-10,0) gives -90°, which is
        // shifted to 270°.
        float anglecc = Mathf.Atan2(bb.x - aa.x, bb.y - aa.y) * Mathf.Rad2Deg;
        anglecc = (anglecc >= 0) ? anglecc : 360 + anglecc;
        curToAngle = anglecc;
        _rotation = new Vector3(0, curToAngle, 0);

        diceV_rotation = Vector3.Normalize(_rotation - transform.localEulerAngles);
        startRound = true;
    }

    private int curBN;
    private void goToNewRoad()
    {
        // Once a segment is used up, the last segment ends the route and starts the final turn.
        // Otherwise the model jumps to the next segment's first point, and curN = 1 targets that
        // segment's second point.
        if (curN == curRoadList.Count)
        {
            if (curBN + 1 == roadlist.Count)
            {
                //返回最终结点
                startRound_f = true;
            }
            else
            {
                curBN += 1;
                curN = 1;
                curRoadList = roadlist[curBN];
                transform.localPosition = curRoadList[0];
            }
        }

        if (curN < curRoadList.Count)
        {
            addNewRoad(transform.localPosition, curRoadList[curN]);

            diceV = Vector3.Normalize(new Vector3(curRoadList[curN].x, curRoadList[curN].y, -50) - transform.localPosition);

            startWalk = true;
            curN += 1;
        }
    }
    #endregion

    #region basicMove
    /// <summary>
    /// Index of the next waypoint in curRoadList.
    /// </summary>
    private int curN;

    public Animator myAm;
    public GameObject myModel;

    private bool startWalk;
    private Vector2 fromV2;
    private Vector2 toV2;

    private bool startRound;
    private Vector3 _rotation;

    private bool startRound_f;

    private Vector3 exV3;
    private float curToAngle;

    private Vector3 diceV;
    private Vector3 diceV_rotation;
    private float speed_R = .001f;
    private void turnRound()
    {
        if (startRound)
        {
            gameObject.transform.localEulerAngles = transform.localEulerAngles + diceV_rotation * speed_R;

            if (Vector3.Angle(transform.localEulerAngles, _rotation) < .0001f)
            {
                transform.localEulerAngles = _rotation;
                startRound = false;
            }
        }
    }

    private void walk()
    {
        if (startWalk)
        {
            // The step is speed units per frame and is not scaled by time. Within 1.5 units the
            // model snaps to the waypoint, sets the animator state from 2 back to 0 and chains to
            // the next leg.
            transform.localPosition = transform.localPosition + diceV * speed;

            if (Vector2.Distance((Vector2)transform.localPosition, toV2) < 1.5)
            {
                transform.localPosition = new Vector3(toV2.x, toV2.y, -50);
                myAm.SetInteger("state", 0);
                startWalk = false;

                goToNewRoad();//到达一个新的路点
            }
        }
    }

    private void faceToCamera()
    {
        if (startRound_f)
        {
            gameObject.transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0, 180, 0), Time.deltaTime * speed_R);

            if (Vector3.Angle(transform.localEulerAngles, new Vector3(0, 180, 0)) < .01f)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
                startRound_f = false;
            }
        }
    }
    #endregion
}
