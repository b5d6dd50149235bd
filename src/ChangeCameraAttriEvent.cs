/*
 * Camera change event with three forms: raw angle, height, distance and look-height values; a
 * numeric attribute ID; or a CameraAttribute object. Each constructor fills only its own fields.
 */
using UnityEngine;

public class ChangeCameraAttriEvent : GameEvent
{
	public const string Name = "CHANGE_CAMERA_ATTRI_EVT";
	public float shiftAngle;
	public float height;
	public float distance;
	public float lookHeight;
	public int	attriID;
	public CameraAttribute attri;

	public ChangeCameraAttriEvent (float shiftAngle, float heightMulti, float distanceMulti,float lookHeight = 0) : base (Name)
	{
		this.shiftAngle = shiftAngle;
		this.height = heightMulti;
		this.distance = distanceMulti;
		this.lookHeight = lookHeight;
	}

	public ChangeCameraAttriEvent(int attriID) : base(Name){
		this.attriID = attriID;
		attri = null;
	}

	/// <summary>
	/// Stores a new CameraAttribute built from the argument rather than the caller's instance.
	/// </summary>
	public ChangeCameraAttriEvent(CameraAttribute attri) : base(Name)
	{
		if(this.attri == null)
			this.attri = new CameraAttribute(attri);
		else
			this.attri.Copy(attri);
	}
}
