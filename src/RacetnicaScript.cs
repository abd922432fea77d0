/*
 * Launches homing rockets from a stock of 8, which grows by 4 once isSecondBullet is set. SetCel
 * fires one rocket at a given target, passes on DoablSpeed and records the rocket, so that UseCel
 * can tell whether a live rocket already chases that target. With autoGun set, once a second of
 * scaled time has passed, Update fires at the nearest ship that is alive, more than 50 units away
 * and not already chased.
 */
using UnityEngine;
using System.Collections.Generic;

public class RacetnicaScript : MonoBehaviour {
	public int freeCauntBullet;
	public bool isSecondBullet;
	public bool autoGun;
	public int DoablSpeed = 1;

	public Transform pointFire;
	public Transform prefRaceta;

	List <RacetnicaBulletScript> listRacet = new List<RacetnicaBulletScript> ();
	bool dopBullet;
	float dTime;

	void Start () {
		// Start overwrites any inspector value with 8; the extra 4 are only added later, in
		// Update.
		freeCauntBullet = 8;
	}

	void Update () {
		//Второй комплект ракет (флаг ставит DefenderController в своем Start)
		if (isSecondBullet && !dopBullet) {
			dopBullet = true;
			freeCauntBullet += 4;
		}

		if (DoablSpeed == 0)
			return;

		//Автонаводка
		if (autoGun && freeCauntBullet > 0) {
			dTime += Time.deltaTime * DoablSpeed;
			if (dTime >= 1f) {
				Transform cel = null;
				float minDist = 0;
				foreach (string tagShip in new string[] { "Ship", "Ship2", "Ship3" }) {
					foreach (GameObject res in GameObject.FindGameObjectsWithTag (tagShip)) {
						int lives;
						if (tagShip == "Ship3") {
							lives = res.GetComponent<Ship3Script> ().lives;
						} else {
							lives = res.GetComponent<ShipScript> ().lives;
						}
						float mydist = Vector3.Distance (res.transform.position, transform.position);
						if (lives > 0 && mydist > 50f && !UseCel (res.transform)) {
							//ближайшая цель
							if (cel == null || mydist < minDist) {
								cel = res.transform;
								minDist = mydist;
							}
						}
					}
				}
				if (cel != null) {
					SetCel (cel);
					// dTime is only reset when a target is found, so once a second has passed the
					// search runs every frame until one turns up.
					dTime = 0;
				}
			}
		}
	}

	//Уже летит ракета к этой цели?
	public bool UseCel (Transform cel) {
		foreach (RacetnicaBulletScript res in listRacet) {
			// A destroyed rocket compares equal to null under Unity's == operator, so it no longer
			// blocks its target even though it stays in the list.
			if (res != null && res.cel == cel) {
				return true;
			}
		}
		return false;
	}

	//Пуск ракеты по цели
	public void SetCel (Transform cel) {
		if (freeCauntBullet > 0) {
			freeCauntBullet--;
			Transform raceta = Instantiate (prefRaceta, pointFire);
			raceta.localPosition = Vector3.zero;
			raceta.parent = null;
			RacetnicaBulletScript rs = raceta.GetComponent<RacetnicaBulletScript> ();
			rs.cel = cel;
			rs.DoablSpeed = DoablSpeed;
			listRacet.Add (rs);
		}
	}
}
