using UnityEngine;

/// <summary>
/// One road piece. RoadManager.SetInfo writes num (category), type (number) and index. Once the
/// car has left the piece behind, it is handed back to RoadManager, which lays the next one.
/// </summary>
public class SmoothMove : MonoBehaviour {
	public int num;
	public int type;
	public int index;

	void Update() {
		if (Player.gameState != Constant.State_Normal) {
			return;
		}
		// Both ends are checked because a mirrored piece has star and end swapped.
		float behind = Player.player_car.transform.position.z - 30;
		if (transform.FindChild("star").position.z < behind && transform.FindChild("end").position.z < behind) {
			// UpdateRoad pools the piece, which turns it off, so this runs once per placing.
			RoadManager.instance.UpdateRoad(gameObject);
		}
	}
}
