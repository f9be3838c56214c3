/*
 * Moves a texture across the GUI toward a fixed point near the top-right corner, and destroys its
 * GameObject within 15 pixels of it.
 */
using UnityEngine;

public class OilSprite : MonoBehaviour {
	public Texture oilSprite;
	private bool isShowCoin;
	private Vector2 curPoint = Vector2.zero;
	private Vector2 targetPoint;
	
	void Start () {
		curPoint = new Vector2 (this.transform.position.x, this.transform.position.y);
		isShowCoin = true;
		targetPoint = new Vector2 (Screen.width - 0.1f * Screen.width, Screen.height - 0.052083332f * Screen.height);
	}
	
	void Update () {
		if (Vector2.Distance (curPoint, targetPoint) <= 15f) {
			Destroy (gameObject);
		}
	}
	
	void OnGUI () {
		if (isShowCoin) {
			if (this.oilSprite != null) {
				// Each OnGUI call closes 4% of the remaining gap; 500 pixels drops below 15 after
				// about 86 calls.
				curPoint += (targetPoint - curPoint) * 0.04f;
				GUI.DrawTexture(new Rect(curPoint.x, Screen.height-curPoint.y, this.oilSprite.width * Screen.width / 800f, this.oilSprite.height * Screen.height / 480f), this.oilSprite);
			}
		}
	}
}
