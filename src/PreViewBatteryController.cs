/*
 * Runs the weapon preview. PreViewWeapon sets the emitter's level and places the chosen hero
 * model. While the button is held after the emitter's preview delay, the emitter yaws toward the
 * cursor in screen space.
 */
using UnityEngine;

//显示炮台的行为

public class PreViewBatteryController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one reached through it.
	/// </summary>
	public static PreViewBatteryController instance;
	
	public BulletEmitter bulletEmitter;
	
	public GameObject model;
	public Transform playerPos;
	public Camera cam;
	
	Vector3 crossPosition;
	Vector3 shipPosInScreen;
	Quaternion rotation;
	Vector3 shipToCross;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The emitter's screen position, taken once with z cleared so the difference from the
		// cursor is in screen pixels only.
		shipPosInScreen = cam.WorldToScreenPoint( bulletEmitter.gameObject.transform.position);
		shipPosInScreen.z = 0;
	}
	
	public void PreViewWeapon(int level,int roleId)
	{
		Debug.Log("显示" + level + "级炮台");
		bulletEmitter.PreViewWeapon(level);
		CreateHeroModel(roleId);
	}
	
	void CreateHeroModel(int roleId)
	{
		GameObject heromodel = RoleManager.instance.getRoleModel(roleId);
		// The model is placed at playerPos's origin with unit scale and no rotation, then given an
		// animator control that triggers the attack pose.
		heromodel.transform.parent = playerPos;
		heromodel.transform.localPosition = Vector3.zero;
		heromodel.transform.localScale = Vector3.one;
		heromodel.transform.localRotation = Quaternion.identity;
		UIAnimatorControl animatorControl = heromodel.AddComponent<UIAnimatorControl>();
		animatorControl.animator.SetTrigger("AttackOnDriver");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButton(0) && bulletEmitter.preTime <= 0.01f)
		{
			crossPosition = Input.mousePosition;
			
			// Cursor positions at or below the ship's screen height are ignored, so the ship only
			// turns toward the upper side.
			if(crossPosition.y<=shipPosInScreen.y)
				return;
				
			shipToCross = crossPosition-shipPosInScreen;
			// Atan2(x, y) measures from straight up: straight up gives 0 degrees, and a cursor 100
			// pixels right and 100 up gives 45.
			bulletEmitter.gameObject.transform.localEulerAngles = new Vector3(0f,Mathf.Atan2(shipToCross.x,shipToCross.y)*Mathf.Rad2Deg,0);
		}
	}
}
