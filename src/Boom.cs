using UnityEngine;

public class Boom : MonoBehaviour {

	private float _time;

	// Update is called once per frame
	void Update () {
		_time+=Time.deltaTime;
		if (_time>1){
			Destroy(this.gameObject);
		}
	}
}
