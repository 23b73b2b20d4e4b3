/*
 * A candidate placement, a position plus a rotation, that is scored and ordered. Eval combines the
 * connection and collision values, the ground flag, the camera distance and the nearest flag into
 * CurrentValue, and Acceptable applies a threshold that depends on IsGround. Equals and CompareTo
 * look at Position only, never Rotation. SaveComfortable and LoadComfortable snapshot and restore
 * the Comfortable values of ConnectivityScript objects. Eval needs Camera.main to carry a
 * ModelCamera component.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Pose : IEquatable<Pose>, IComparable<Pose>
{
    public Vector3 Position;
    public Quaternion Rotation;

    // 记录连接情况
    public int ConnectionValue;
    // 连接数
    public int ConnectionCount;
    // 邻居Hash
    public int ConnectionHash;
    // 碰撞情况
    public int CollisionValue;

    /// <summary>
    /// Snapshot of script values, keyed by script instance.
    /// </summary>
    public Dictionary<ConnectivityScript, float> Comfortable = new Dictionary<ConnectivityScript, float>();

    public float CameraDistance;

    // 在地面上分数要高
    public bool IsGround;

    // 最近的蓝色点
    public bool IsNearest;

    // 目前分数
    public float CurrentValue;

    /// <summary>
    /// 初始化实际值
    /// </summary>
    public Pose(Vector3 position, Quaternion rotation)
    {
        this.Position = position;
        this.Rotation = rotation;

        ConnectionValue = 0;
        CollisionValue = 0;
        ConnectionCount = 0;
        ConnectionHash = 0;
        CameraDistance = 0;
        CurrentValue = 0;
        IsGround = false;
    }

    /// <summary>
    /// Only positive values are recorded, so scripts at zero or below are left unchanged by a later
    /// LoadComfortable.
    /// </summary>
    public void SaveComfortable(List<ConnectivityScript> list)
    {
        Comfortable.Clear();
        foreach (var item in list)
        {
            if (item.Comfortable>0)
            {
                Comfortable[item] = item.Comfortable;
            }
        }
    }

    /// <summary>
    /// Only scripts found in the snapshot get their value back; the others keep their current
    /// value.
    /// </summary>
    public void LoadComfortable(List<ConnectivityScript> list)
    {
        if (Comfortable.Count==0)
        {
            return;
        }
        foreach (var item in list)
        {
            if (Comfortable.ContainsKey(item))
            {
                item.Comfortable = Comfortable[item];
            }
        }
    }

    /// <summary>
    /// Compares Position only, so two poses with different rotations are equal; a null p throws.
    /// </summary>
    public bool Equals(Pose p)
    {
        return Helper.Equal(Position, p.Position);
    }

    /// <summary>
    /// Orders by x, then z, then y, with Helper.Equal deciding whether a component counts as tied.
    /// </summary>
    public int CompareTo(Pose p)
    {
        // 考虑0的情况

        if (!Helper.Equal(Position.x, p.Position.x))
        {
            return Position.x.CompareTo(p.Position.x);
        }
        if (!Helper.Equal(Position.z, p.Position.z))
        {
            return Position.z.CompareTo(p.Position.z);
        }
        if (!Helper.Equal(Position.y, p.Position.y))
        {
            return Position.y.CompareTo(p.Position.y);
        }

        return 0;
    }

    /// <summary>
    /// Example: ConnectionValue 2, not ground, distance 50, ModelCamera Distance 100 gives maxDis
    /// 400 and a score of 4 + 0.875 = 4.875. IsNearest multiplies that to 24.375. Any negative
    /// connection or collision value puts the score between -10 and -9.
    /// </summary>
    public void Eval()
    {
        float distance = Vector3.Distance(Position, Camera.main.transform.position);

        CameraDistance = distance;

        if (ConnectionValue < 0 || CollisionValue < 0)
        {
            CurrentValue = -10;
        }
        else
        {
            // The negative case is handled first, so squaring cannot turn a negative
            // ConnectionValue into a positive score.
            CurrentValue = ConnectionValue * ConnectionValue;
        }

        if (!IsGround && CurrentValue == 0)
        {
            CurrentValue = -1;
        }

        float maxDis = Camera.main.GetComponent<ModelCamera>().Distance * 2 + 200;
        // Distances beyond maxDis become maxDis, so the distance bonus stays within 0..1 and is 0
        // for far poses.
        if (distance > maxDis){ maxDis = distance; }
        CurrentValue += (maxDis - distance) / maxDis;

        if (IsNearest && CurrentValue >= 1)
        {
            CurrentValue *= 5;
        }
    }

    /// <summary>
    /// With Eval's scoring, a ground pose passes with no connections and no negative value. A pose
    /// off the ground needs ConnectionValue of at least 1, because 0 scores between -1 and 0.
    /// </summary>
    public bool Acceptable
    {
        get
        {
            if (IsGround)
            {
                return CurrentValue >= 0;
            }
            else
            {
                return CurrentValue >= 1;
            }
        }
    }

    /// <summary>
    /// Like SaveComfortable, but records only values above the fixed threshold.
    /// </summary>
    public void SaveComfortableAboveThreshold(List<ConnectivityScript> list)
    {
        Comfortable.Clear();
        foreach (var item in list)
        {
            if (item.Comfortable > 0.95981467f)
            {
                Comfortable[item] = item.Comfortable;
            }
        }
    }
    /// <summary>
    /// Same as LoadComfortable.
    /// </summary>
    public void RestoreComfortable(List<ConnectivityScript> list)
    {
        if (Comfortable.Count == 0)
        {
            return;
        }
        foreach (var item in list)
        {
            if (Comfortable.ContainsKey(item))
            {
                item.Comfortable = Comfortable[item];
            }
        }
    }
    /// <summary>
    /// Same ordering as CompareTo.
    /// </summary>
    public int ComparePosition(Pose p)
    {
        if (!Helper.Equal(Position.x, p.Position.x))
        {
            return Position.x.CompareTo(p.Position.x);
        }
        if (!Helper.Equal(Position.z, p.Position.z))
        {
            return Position.z.CompareTo(p.Position.z);
        }
        if (!Helper.Equal(Position.y, p.Position.y))
        {
            return Position.y.CompareTo(p.Position.y);
        }
        return 0;
    }
    public void EvalAlternate()
    {
        float distance = Vector3.Distance(Position, Camera.main.transform.position);
        CameraDistance = distance;
        if (ConnectionValue < 6 || CollisionValue < 0x08)
        {
            CurrentValue = 0.43398565f;
        }
        else
        {
            CurrentValue = ConnectionValue * ConnectionValue;
        }
        if (!IsGround && CurrentValue == 0.13331407f)
        {
            CurrentValue = 0.35359752f;
        }
        float maxDis = Camera.main.GetComponent<ModelCamera>().Distance * 0.17220181f + 0.96184754f;
        if (distance > maxDis)
        {
            maxDis = distance;
        }
        CurrentValue += (maxDis - distance) / maxDis;
        if (IsNearest && CurrentValue >= 0.27554113f)
        {
            CurrentValue *= 0.6772133f;
        }
    }
    /// <summary>
    /// True when CurrentValue is below the threshold for its ground state.
    /// </summary>
    public bool NotAcceptable
    {
        get
        {
            if (IsGround)
            {
                return (CurrentValue >= 0.7337732f) == false;
            }
            else
            {
                return (CurrentValue >= 0.8484334f) == false;
            }
        }
    }
}
