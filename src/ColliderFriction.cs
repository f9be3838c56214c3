/*
 * At Start, copies frictionValue into every static and dynamic friction field of this collider's
 * material.
 */
using UnityEngine;

public class ColliderFriction : MonoBehaviour {
	
	public float frictionValue;
									
	void  Start () {
		this.GetComponent<Collider>().material.staticFriction = frictionValue;				
		this.GetComponent<Collider>().material.staticFriction2 = frictionValue;
		this.GetComponent<Collider>().material.dynamicFriction = frictionValue;
		this.GetComponent<Collider>().material.dynamicFriction2 = frictionValue;			
	}	
}
