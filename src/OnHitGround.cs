/*
 * On touching a Ground-layer collider, casts straight down against that layer and spawns the
 * particle at the hit point.
 */
using UnityEngine;

public class OnHitGround : MonoBehaviour 
{
	public GameObject particle;

	public void OnTriggerEnter(Collider col){
		Debug.Log(col.gameObject.name);
		if(col.gameObject.layer == LayerMask.NameToLayer("Ground")){
			
			RaycastHit hit;
			if(Physics.Raycast(transform.position,-Vector3.up,out hit,Mathf.Infinity,1 << LayerMask.NameToLayer("Ground")) ){
				Instantiate(particle, hit.point, Quaternion.identity);
			}
		}
	}
	
}
