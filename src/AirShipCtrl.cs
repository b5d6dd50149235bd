/*
 * Both methods walk weapons and firePoints by shared index: enabling the object hides the fire
 * points, and OnStartAnimOver hides weapon renderers and shows fire points.
 */
using UnityEngine;

class AirShipCtrl : MonoBehaviour {
	public Transform[] firePoints;
	public Transform[] weapons;
	public float aniSpeed = 2f;

	public void OnEnable () {
		for(int i = 0; i < weapons.Length; i++) {
			firePoints[i].gameObject.SetActive(false);
		}
	}

    public void OnStartAnimOver() {
        for (int i = 0; i < weapons.Length; i++) {
            weapons[i].renderer.enabled = false;
            firePoints[i].gameObject.SetActive(true);
        }
    }
}
