/*
 * Reports the player's percentage through a level along a path made of this object's children.
 * GetPoints must run first: it reads and orders the points, gives each one a percentage by path
 * length, and picks the first segment. Each frame the player is projected onto the current
 * segment. The result goes to the text and to the global FSM int progressLevel, and the segment
 * advances on arrival.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HutongGames.PlayMaker;
using UnityEngine.UI;

[Serializable]
public class PointProgress {
    public float id;
    public float value;
    public Vector2 position;
    public bool isSavePoint;
}

public class Progress : MonoBehaviour {

    public Transform player;
    public Text progressTxt;
    public int indexTarget;
    public List<PointProgress> points;

    PointProgress firstPoint;
    PointProgress targetPoint;
    float percent;
    float oldperc;
    bool isRun;
    FsmInt progressFsm;

    void Start() {
    }

    void Update() {
        GetPercent();
    }

    private static int SortById(PointProgress i1, PointProgress i2) {
        return i1.id.CompareTo(i2.id);
    }

    public void GetPoints() {
        int childCount = transform.childCount;
        if (childCount < 1) {
            isRun = false;
            return;
        }

        points = new List<PointProgress>();
        for (int i = 0; i < childCount; i++) {
            Transform child = transform.GetChild(i);
            PointProgress point = new PointProgress();
            // Each child stores its data in its transform: scale z is the sort key, and a z
            // rotation of 1 degree or more marks a save point.
            point.id = child.localScale.z;
            point.position = new Vector2(child.position.x, child.position.y);
            point.isSavePoint = (child.localEulerAngles.z >= 1) ? true : false;
            points.Add(point);
        }
        isRun = true;
        points.Sort(SortById);
        SetValueProgress();
        percent = 0;
        progressFsm = FsmVariables.GlobalVariables.GetFsmInt("progressLevel");
        SetTarget();
    }

    private void SetProgressFSM(float value) {
        if (progressFsm != null) {
            progressFsm.Value = Mathf.RoundToInt(value);
        }
    }

    /// <summary>
    /// Values grow with cumulative path length, rounded: points at x 0, 3 and 10 get 0, 30 and 100.
    /// A lone point ends up with 100.
    /// </summary>
    private void SetValueProgress() {
        float sumDistanceValue = 0;
        int count = points.Count;
        for (int i = 1; i < count; i++) {
            sumDistanceValue += Vector3.Distance(points[i].position, points[i - 1].position);
        }

        float destanceValue = 0;
        points[0].value = 0;
        points[count - 1].value = 100;
        for (int i = 1; i < count - 1; i++) {
            destanceValue += Vector3.Distance(points[i].position, points[i - 1].position);
            points[i].value = Mathf.Round((destanceValue / sumDistanceValue) * 100);
        }
    }

    private bool CheckTarget() {
        return Vector3.Distance(player.position, targetPoint.position) <= 0.1f || Mathf.Abs(percent - targetPoint.value) <= 0.5f;
    }

    /// <summary>
    /// Past the last point, targetPoint becomes null and the index stays on the last point, which
    /// stops GetPercent from updating.
    /// </summary>
    private void SetTarget() {
        indexTarget++;

        if (indexTarget >= points.Count) {
            targetPoint = null;
            indexTarget = points.Count - 1;
        } else {
            firstPoint = points[indexTarget - 1];
            targetPoint = points[indexTarget];
        }
    }

    private void GetPercent() {
        if (isRun) {
            if (targetPoint != null && firstPoint != null) {
                // First value 30 at (3,0), target 100 at (10,0) and player at (6.5,2): the player
                // projects to (6.5,0), half the segment, so the result is 30 + 0.5 * 70 = 65.
                Vector3 per = NearestPointOnFiniteLine(firstPoint.position, targetPoint.position, player.position);
                float dis = Vector2.Distance(firstPoint.position, targetPoint.position);
                float dis2 = Vector2.Distance(firstPoint.position, per);
                percent = firstPoint.value + (Mathf.Clamp01(dis2 / dis) * (targetPoint.value - firstPoint.value));
                percent = Mathf.Clamp(percent, 0, 100);
                // oldperc keeps the shown value from going down while the player moves back.
                if (percent > oldperc) {
                    oldperc = percent;
                    progressTxt.text = percent.ToString("F0");
                    SetProgressFSM(percent);
                }
                // Arrival means within 0.1 units of the target point or within 0.5 of its
                // percentage.
                if (CheckTarget()) {
                    SetTarget();
                }
            }
        }
    }

    public void ResetProgress() {
        if (isRun) {

            // Setting 0 lets SetTarget move to index 1, the first segment.
            indexTarget = 0;
            percent = 0;
            oldperc = percent;
            progressTxt.text = "0";
            SetProgressFSM(0);
            SetTarget();
        }
    }

    /// <summary>
    /// Ties keep the earlier point, and a distance of 0.01 or less ends the scan at once.
    /// </summary>
    private int GetIdPointNearestSave(Vector3 pos) {
        int idMin = 0;
        float distance = Vector2.Distance(points[0].position, pos);

        if (distance <= 0.01f) {
            return idMin;
        }

        float distanceTemp;
        for (int i = 1; i < points.Count; i++) {
            distanceTemp = Vector2.Distance(points[i].position, pos);

            if (distanceTemp < distance) {
                distance = distanceTemp;
                idMin = i;
                if (distance <= 0.01f) {
                    return idMin;
                }
            }
        }
        return idMin;
    }

    private int GetIdPointOldSave() {
        // Scans backward to index 1 for the last save point whose value is strictly below percent,
        // and otherwise returns the start. With save points at 30 and 70 and percent 65, this
        // gives the one at 30.
        for (int i = points.Count - 1; i >= 1; i--) {
            if (points[i].isSavePoint) {
                if (percent > points[i].value) {
                    return i;
                }
            }
        }
        return 0;
    }

    public void SavePoint(Vector3 pos) {
        if (isRun) {
            indexTarget = GetIdPointOldSave();
            percent = points[indexTarget].value;
            // Lowering oldperc as well lets the display show a value below an earlier maximum.
            oldperc = percent;
            progressTxt.text = percent.ToString("F0");
            SetProgressFSM(percent);
            SetTarget();
        }

    }

    /// <summary>
    /// Projects pnt onto the segment and clamps it to the ends; if start equals end, the zero
    /// direction returns start.
    /// </summary>
    public static Vector3 NearestPointOnFiniteLine(Vector3 start, Vector3 end, Vector3 pnt) {
        Vector3 line = (end - start);
        float len = line.magnitude;
        line.Normalize();

        Vector3 v = pnt - start;
        float d = Vector3.Dot(v, line);
        d = Mathf.Clamp(d, 0f, len);
        return start + line * d;
    }

}
