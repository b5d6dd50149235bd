/*
 * A world-space health bar that eases its shader fill toward the last value set, turns to face the
 * main camera, and hides itself hideTime seconds after the last SetValue.
 */
using UnityEngine;

public class HPBarCtrl : MonoBehaviour {

	public MonsterControl master;
	public new Renderer renderer;
	public Vector3 offSet;
	public Transform bar;
	
	private Transform self;
	private Transform camTrans;
	
	private float curValue;
	private float targetValue;
	public float showTime;
	public float hideTime = 1f;
	
	public void Awake() {
		self = transform;
	}
	
	public void SetMaster(MonsterControl monster, float value) {
		self.parent = monster.HPTrans;
		self.localPosition = offSet;
		// Clears the old owner's reference so only one monster points at this bar.
		if (master != null) master.HPBar = null;
		if (monster != null) {
			master = monster;
			master.HPBar = this;
		}
		curValue = value;
		targetValue = curValue;
	}
	
	public void Update() {
		// The factor deltaTime*5 closes about 8% of the gap per frame at 60 frames per second.
		curValue = Mathf.Lerp(curValue, targetValue, Time.deltaTime * 5);
		renderer.material.SetFloat("_FillAmount", curValue);
		
		showTime += Time.deltaTime;
		if (showTime > hideTime) gameObject.SetActive(false);
		
		// The camera is cached on the first frame, and facing starts on the next one.
		if (camTrans == null) {
			camTrans = Camera.mainCamera.transform;
		} else {
			self.LookAt(camTrans.position, camTrans.up);
		}
	}
	
	public void SetValue(float value) {
		targetValue = value;
		// Resetting showTime keeps the bar visible for another hideTime seconds.
		showTime = 0;
		if (!gameObject.active) gameObject.SetActive(true);
	}
}
