/*
 * Serializable record of one obstacle's local transform and motor settings, copied to and from
 * ObstacleMotorCS by the spawner.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleMotorAttribute
{
    public Vector3 localPosition;
    public Vector3 pointA;
    public Vector3 pointB;
    public Vector3 localScale=Vector3.one;
    public Quaternion localRotation=Quaternion.identity;

    public Vector3 PointA = new Vector3(0, 0, 2);//点A位置
    public Vector3 PointB = new Vector3(0, 0, -2);//点B位置
    public float Speed = 3;
    public float MinDis = 0.2f;
    public float RoationSmooth = 5;
}
