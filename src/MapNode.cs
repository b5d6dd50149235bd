/*
 * Finds a road segment's Start and End child transforms at Awake, plus End2 when transitionType is
 * positive; EnableStartPoint turns the start point's collider back on if it has one.
 */
using UnityEngine;

public class MapNode : MonoBehaviour {
  public Transform StartPoint;
  public Transform EndPoint;
  public Transform EndPoint2;
  public int ThemeID;
  public int ID;
  public bool isCurve = false;
  public int transitionType;
  void Awake()
  {
    StartPoint = transform.FindChild("Start");
    EndPoint = transform.FindChild("End");
    if (transitionType > 0)
    EndPoint2 =  transform.FindChild("End2");
  }
  void EnableStartPoint()
  {
    if(StartPoint.collider !=null)
    StartPoint.collider.enabled = true;
  }

}
