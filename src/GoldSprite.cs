/*
 * Moves a texture from where the object was placed toward a fixed screen point and destroys the
 * object once it is within 15 pixels.
 */
using UnityEngine;

public class GoldSprite : MonoBehaviour {
	public Texture coinSprite;
	
	private bool isShowCoin;
	
	Vector2 curPoint = Vector2.zero;
	Vector2 targetPoint;
	                                  
	void Start () {
		curPoint = new Vector2(transform.position.x,transform.position.y);
		// curPoint uses bottom-up y, the same as the transform position, so the draw call flips it
		// into GUI coordinates.
		isShowCoin = true;
		targetPoint = new Vector2(Screen.width - 0.75f*Screen.width,
		                          Screen.height - 0.041666668f*Screen.height);
	}
	
	void Update(){
		if(Vector2.Distance(curPoint,targetPoint) <= 15){			
			Destroy(gameObject);
		}
	}
	
	
	void OnGUI(){
		if(isShowCoin){
			if(coinSprite!=null){
				// Each OnGUI call covers 4% of the remaining gap, so the speed depends on GUI
				// events, not seconds; the size is scaled from an 800 by 480 layout.
				curPoint = curPoint + (targetPoint - curPoint)*0.04f;
				GUI.DrawTexture(new Rect(curPoint.x,Screen.height - curPoint.y,
				                         coinSprite.width*Screen.width/800f,coinSprite.height*Screen.height/480f),coinSprite);
			}
		}
	}
}
