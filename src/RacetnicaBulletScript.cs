/*
 * Steers a homing rocket toward cel by turning a fraction of the way each frame, and moves it
 * forward at speed times DoablSpeed. With no target it destroys itself after 5 seconds of
 * DoablSpeed-scaled time, and a DoablSpeed of 0 freezes it.
 */
using UnityEngine;

public class RacetnicaBulletScript : MonoBehaviour {
	public Transform cel;
	public int DoablSpeed = 1;
	public int speed = 150;

	float dTime;

	void Update () {
		if (DoablSpeed == 0)
			return;

		if (cel != null) {
			//поворотик к цели
			Quaternion lTargetRotation = Quaternion.LookRotation (cel.position - transform.position);
			transform.rotation = Quaternion.Lerp (transform.rotation, lTargetRotation, Time.deltaTime * 5f * DoablSpeed);
		} else {
			//цели нет - летим дальше и взрываемся
			dTime += Time.deltaTime * DoablSpeed;
			if (dTime >= 5f) {
				Destroy (gameObject);
			}
		}

		transform.Translate (transform.forward * speed * Time.deltaTime * DoablSpeed, Space.World);
	}
}
