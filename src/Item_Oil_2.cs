/*
 * Makes a collected oil pickup follow the player car, then fly to the car's collect point before
 * it goes back to ObjectPool.
 */
using UnityEngine;

public class Item_Oil_2 : MonoBehaviour
{
	private float _time;

	private float _dis;

	private bool _change;

	private void Update()
	{
		if (!gameObject.active)
		{
			return;
		}
		Transform carTrans = Player.player_car.transform;
		// On the first active frame it records the z gap to the car. For 0.5 seconds it keeps that
		// gap, between 0.5 and 0.55 it stays still, and after that it lerps toward PP._trans[0],
		// aiming 3 units ahead of it when the pickup is behind the car.
		if (!_change)
		{
			_dis = transform.position.z - carTrans.position.z;
			_change = true;
		}
		_time += Time.deltaTime;
		if (_time <= 0.5f)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, carTrans.position.z + _dis);
		}
		else if (_time > 0.55f)
		{
			transform.rotation = Quaternion.Euler(315f, 0f, 180f);
			Vector3 collectPoint = carTrans.GetComponent<PP>()._trans[0].position;
			if (transform.position.z < carTrans.position.z)
			{
				transform.position = Vector3.Lerp(transform.position, collectPoint + Vector3.forward * 3f, Time.deltaTime * 15f);
			}
			else if (transform.position.z > carTrans.position.z)
			{
				transform.position = Vector3.Lerp(transform.position, collectPoint, Time.deltaTime * 15f);
			}
		}
		float offset = transform.position.z - carTrans.GetComponent<PP>()._trans[0].position.z;
		bool reachedAhead = offset > 0f && Mathf.Abs(offset) <= 1f;
		bool reachedBehind = offset < 0f && Mathf.Abs(offset) <= 2f;
		// Counts as collected within 1 unit ahead of or 2 units behind the collect point; the
		// timer and flag are reset so the pooled object starts fresh next time.
		if (reachedAhead || reachedBehind)
		{
			_time = 0f;
			_change = false;
			MusicManager.instance.XY_Sounds_Play();
			ObjectPool.self.addObject(gameObject);
		}
	}
}
