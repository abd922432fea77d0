/*
 * Moves an armored vehicle along two legs: first to startPoint, where it leaves its parent, then
 * to a random point near the end given to StartBTR. Nothing moves or fires until StartBTR is
 * called. At the end it fires at the main camera on a timer, and once dead it is destroyed 5
 * seconds later. OnTriggerEnter applies damage from bullets by gun index and kills it outright on
 * a mine, updating score, kill counters and achievements.
 */
using UnityEngine;

public class BTRScript : MonoBehaviour {
	bool start;
	Vector3 startPoint;
	Vector3 endPoint;
	bool end;
	bool line1;

	public  int lives;

	public Transform  prefExplosion ;
	public Transform  prefBigExplosion ;
	public Transform  prefBulletBTR ;
	public Transform pointFire;
	public Transform orudie;

	float dTime;
	public int DoablSpeed = 1;


	void Start () {
		// Resets any inspector value to 1, so DoablSpeed starts at 1 whatever the scene sets.
		DoablSpeed = 1;
		end = false;
		start = false;
		line1 = true;
	}


	void Update () {
		if (start == true && end == false && lives > 0 && DoablSpeed > 0) {
			if (line1) {
				// Steps are per frame, not per second: 0.04*DoablSpeed each Update, e.g. 2.4 units
				// a second at 60 fps.
				if (Vector3.Distance (transform.position, startPoint) > 0.2f) {
					transform.position = Vector3.MoveTowards (transform.position, startPoint, 0.04f*DoablSpeed);

					//поворотик
					Quaternion lTargetRotation = Quaternion.LookRotation (startPoint -transform.position);
					// Lerp by 0.2*DoablSpeed is also per frame; at DoablSpeed 5 or more t reaches
					// 1 and the turn snaps.
					transform.rotation = Quaternion.Lerp (transform.rotation, lTargetRotation, 0.2f*DoablSpeed);
				} else {
					line1 = false;
					// Detaching from the parent here means the second leg moves in world space
					// independently of whatever carried it.
					transform.SetParent (null);
				}

			} else {
				if (Vector3.Distance (transform.position, endPoint) > 0.2f) {
					transform.position = Vector3.MoveTowards (transform.position, endPoint, 0.04f*DoablSpeed);

					//поворотик
					Quaternion lTargetRotation = Quaternion.LookRotation (endPoint -transform.position);
					transform.rotation = Quaternion.Lerp (transform.rotation, lTargetRotation, 0.2f*DoablSpeed);
				} else {
					end = true;
				}
			}
		} 


		// A vehicle killed before arriving also enters this block through lives <= 0, so the death
		// timer runs wherever it stopped.
		if (start == true && (end == true || lives <= 0) && DoablSpeed > 0) {
			//Огонь из пушки
			if (lives > 0) {
				dTime += Time.deltaTime;
				// 15/DoablSpeed is integer division: 1 gives 15 s, 2 gives 7, 4 gives 3, and above
				// 15 it is 0, so it fires every frame.
				if (dTime >= 15/DoablSpeed) {
					Fire ();

					dTime = 0;
				}
			} else {
				dTime += Time.deltaTime;
				// dTime is reset to 0 at death, so this counts 5 s from the killing hit.
				if (dTime >= 5) {
					Destroy (gameObject);
				}
			}
		}
	}

	public void StartBTR(Vector3 perStartPoint, Vector3 perEndPoint)
	{
		startPoint = perStartPoint;
		// The end point is scattered up to 7 units horizontally around perEndPoint, keeping its
		// height, so vehicles sent to one point spread out.
		Vector2 randPoint = Random.insideUnitCircle*7f+ new Vector2(perEndPoint.x, perEndPoint.z);
		endPoint = new Vector3 (randPoint.x,perEndPoint.y, randPoint.y);

		//Ставим на старт
		start = true;
	}


	private void OnTriggerEnter(Collider collision)
	{
		if (collision.transform.tag == "myBullet") {
			// The lives > 0 guard makes each kill count once; later hits on a dead vehicle do
			// nothing, and the bullet is not destroyed.
			if (lives > 0) {
				Transform spark;
				// Only 1, 2 and 3 deal damage; any other index still destroys the bullet below but
				// leaves lives unchanged.
				int tip = collision.transform.GetComponent<BulletScript> ().indexGun;
				if (tip == 1) {
					//пулемет
					lives -= 10;
					if (lives <= 0) {
						int ubil = PlayerPrefs.GetInt ("countKillsBTR") + 1;
						// Tiers are checked at 500, 50 and 5 kills; each is granted only if
						// neither its achieved nor its added flag is set.
						if (ubil >= 500 && PlayerPrefs.GetInt ("achivKillerBTR3stLevel") == 0 && PlayerPrefs.GetInt ("AddachivKillerBTR3stLevel") == 0) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddAchive ("achivKillerBTR", 3);
						}
						if (ubil >= 50 && PlayerPrefs.GetInt ("achivKillerBTR2stLevel") == 0 && PlayerPrefs.GetInt ("AddachivKillerBTR2stLevel") == 0) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddAchive ("achivKillerBTR", 2);
						}
						if (ubil >= 5 && PlayerPrefs.GetInt ("achivKillerBTR1stLevel") == 0 && PlayerPrefs.GetInt ("AddachivKillerBTR1stLevel") == 0) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddAchive ("achivKillerBTR", 1);
						}
						// The count is saved only below 500, so it stays at 499 and every later
						// kill computes 500 again.
						if (ubil < 500) {
							PlayerPrefs.SetInt ("countKillsBTR", ubil);
							PlayerPrefs.Save ();
						}

						//Достижения
						Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
					}
					spark = Instantiate (prefExplosion);
					spark.position = collision.transform.position;

				} else
				if (tip == 2 || tip == 3) {
					//тяжелый пулемет или 20
					lives -= 25;
					if (lives <= 0) {
						int ubil = PlayerPrefs.GetInt ("countKillsBTR") + 1;
						if (ubil >= 500 && PlayerPrefs.GetInt ("achivKillerBTR3stLevel") == 0 && PlayerPrefs.GetInt ("AddachivKillerBTR3stLevel") == 0) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddAchive ("achivKillerBTR", 3);
						}
						if (ubil >= 50 && PlayerPrefs.GetInt ("achivKillerBTR2stLevel") == 0 && PlayerPrefs.GetInt ("AddachivKillerBTR2stLevel") == 0) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddAchive ("achivKillerBTR", 2);
						}
						if (ubil >= 5 && PlayerPrefs.GetInt ("achivKillerBTR1stLevel") == 0 && PlayerPrefs.GetInt ("AddachivKillerBTR1stLevel") == 0) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddAchive ("achivKillerBTR", 1);
						}
						if (ubil < 500) {
							PlayerPrefs.SetInt ("countKillsBTR", ubil);
							PlayerPrefs.Save ();
						}
						//Достижения
						Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
						if (tip == 2) {
							Camera.main.transform.GetComponent<AchivmentsScript> ().AddKillsRow ();
						}
					}
					// A type 2 hit counts toward the hit row even when it does not kill; the kill
					// row only grows on a kill.
					if (tip == 2) {
						Camera.main.transform.GetComponent<AchivmentsScript> ().AddHitsRow ();
					}
					spark = Instantiate (prefBigExplosion);
					spark.position = collision.transform.position;
				}


				Destroy (collision.transform.gameObject);
				// Common death steps for bullet kills: score, death animation, burning particles
				// and removal from the enemy list.
				if (lives <= 0) {
					//Новый враг убит
					dTime = 0;
					Camera.main.transform.GetComponent<DefenderController> ().AddPoint (250);
					//Неподвижный враг
					GetComponent<Animation> ().Play ("Death");
					//Огонь из двигатели запускаем
					transform.Find ("Particle").gameObject.SetActive (true);
					Camera.main.transform.GetComponent<DefenderController> ().CheckOutEnemies (gameObject);
				}
			}
		}
		// A mine kills outright but skips the kill counter and achievements that bullet kills
		// update.
		if (collision.transform.tag == "mine") {
			if (lives > 0) {
				Transform spark;
				spark = Instantiate (prefBigExplosion);
				spark.position = collision.transform.position;
				Destroy (collision.transform.gameObject);
				dTime = 0;
				lives = 0;
				//Новый враг убит
				Camera.main.transform.GetComponent<DefenderController> ().AddPoint (250);
				//Неподвижный враг

				GetComponent<Animation> ().Play ("Death");
				//Огонь из двигатели запускаем
				transform.Find ("Particle").gameObject.SetActive (true);
				Camera.main.transform.GetComponent<DefenderController> ().CheckOutEnemies (gameObject);
			}
		}
	}

	void Fire()
	{	
		//Наводка
		Quaternion lTargetRotation = Quaternion.LookRotation (Camera.main.transform.position -orudie.position);
		// Quaternion.Lerp clamps t to 1, so a t of 20 sets the aim straight at the camera.
		orudie.rotation = Quaternion.Lerp (orudie.rotation, lTargetRotation, 20f);


		//Выстрел
		//Выпуск снаряда
		Transform tekBullet;
			tekBullet = Instantiate (prefBulletBTR, pointFire);
		tekBullet.localPosition = Vector3.zero;
			tekBullet.parent = null;
		float f = Random.Range (0.4f, 1.3f);
		// Thrust along the muzzle's forward ranges from 140 to 455 (350 times 0.4 to 1.3), so
		// shots vary in reach.
		tekBullet.GetComponent<Rigidbody> ().AddForce (tekBullet.forward * 350f*f);

	}

}
