/*
 * A plain serializable set of chase-camera values: the viewpoint's distance and height, the
 * look-at point's offsets, shift and spin angles, far clip and field of view. Instances are built
 * from values or copied field by field from another instance.
 */
using UnityEngine;

[System.Serializable]
public class CameraAttribute
{
	public string info = "配置名称";
	public float distance = 10f;
	public float height = 3f;
	public float lookAtHeight = 0f;
	public float lookAtDistance = 0f;
	public float shiftAngle = 0f;
	public float spinAngle = 0f;
	public float farclip = 150f;
	public float fov = 50f;
	
	/// <summary>
	/// 追尾视角配置
	/// </summary>
	/// <param name="distance">观察点到主角的距离</param>
	/// <param name="height">观察点的高度</param>
	/// <param name="lookAtHeight">观察主角的点距离主角的高度</param>
	/// <param name="shiftAngle">上下左右视角的偏转幅度</param>
	public CameraAttribute( float distance,
					 		float height,
							float lookAtHeight,
							 float shiftAngle = 0,
							 float spinAngle = 0,
							 float farclip = 300,
                             float fov = 50,
							 float lookAtDistance = 0)
	{
		// The constructor's farclip default of 300 replaces the field's 150, and info keeps its
		// field default.
		this.distance = distance;
		this.height = height;
		this.lookAtHeight = lookAtHeight;
		this.shiftAngle = shiftAngle;
		this.spinAngle = spinAngle;
		this.farclip = farclip;
		this.fov = fov;
		this.lookAtDistance = lookAtDistance;
	}
	
	public CameraAttribute(CameraAttribute attri)
	{
		Copy(attri);
	}
	
	/// <summary>
	/// Copies every field, including info. All of them are value types or a string, so later
	/// changes to either object leave the other untouched.
	/// </summary>
	public void Copy(CameraAttribute attri)
	{
		info = attri.info;
		distance = attri.distance;
		height = attri.height;
		lookAtHeight = attri.lookAtHeight;
		shiftAngle = attri.shiftAngle;
		spinAngle = attri.spinAngle;
		farclip = attri.farclip;
		fov = attri.fov;
		lookAtDistance = attri.lookAtDistance;
	}

}
