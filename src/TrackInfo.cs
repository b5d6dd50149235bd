/*
 * Plain data holders: Ground.SetTrackInfo fills TrackInfo, and GroundTrackNode holds one
 * serializable route of nodes.
 */
using UnityEngine;

public class TrackInfo {
    public Vector3 start; //当前检测方向的起始点
    public Vector3 end;   //当前检测方向的终点
    public Vector3 direct;  //当前检测方向
    public Vector3 normal; //当前检测方向的法向量
}

[System.Serializable]
public class GroundTrackNode {
    public Transform[] nodes;
}
