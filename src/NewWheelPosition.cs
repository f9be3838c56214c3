/*
 * Each frame, moves a wheel mesh to one radius above the point a downward ray hits within
 * suspension distance plus radius. With no hit, it moves to full suspension extension.
 */
using UnityEngine;

public class NewWheelPosition : MonoBehaviour {
	
	public WheelCollider WheelCol;	
	private Vector3 newPos;	
	void Update (){
		RaycastHit hit;		
		if (Physics.Raycast(WheelCol.transform.position, -WheelCol.transform.up,out hit, WheelCol.suspensionDistance + WheelCol.radius)){
			if (hit.collider.isTrigger){
				// A trigger hit leaves the mesh where it is.
				newPos = transform.position;					
			}
			else{
				newPos = hit.point + WheelCol.transform.up * WheelCol.radius;				
			}						
		}
		else{	
			newPos = WheelCol.transform.position - WheelCol.transform.up * WheelCol.suspensionDistance;			
		}	
		transform.position = newPos;		
	}	
}
