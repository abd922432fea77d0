/*
 * Drives an automatic anti-aircraft gun that also overheats. When it has no target, it picks the
 * nearest live "bomber" or "Shturmovik" between 50 and 400 units horizontally and tracks that
 * target's "pointFire" with its body and turret. It fires alternating barrels every 0.3 seconds
 * once both are within 5 degrees. Each shot adds heat, and at 100 the gun stops until heat falls
 * below 80. Shells are pooled between listBulletFire and listBulletOffFire, with RemovBullet
 * returning them, and each chosen target is kept in listLast so it is never chosen again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoZenitkaScript : MonoBehaviour {
	public Transform GlobalObject;
	public Transform zenitkaBashnya;
	bool  fire;

	public Transform liftStvol;//1
	public Transform rightStvol;//2
	public Transform pointBulletLeft;//1
	public Transform pointBulletRight;//2
	public Transform prefBulletZenitki;

	//Прогрев и охлаждение
	float termValueZenitki;
	/// <summary>
	/// 1 selects liftStvol and pointBulletLeft; any other value selects the right pair.
	/// </summary>
	int thisStvol;

	float  intervalShooting;
	float timePassed;

	List <Transform>	listBulletFire;
	List <Transform>	listBulletOffFire;
	/// <summary>
	/// Set from the first instantiated shell; reuse can only follow an instantiation, so it is
	/// always set when read.
	/// </summary>
	Quaternion obrazec;

	int numberBullet;
	/// <summary>
	/// Overheat latch: set when heat hits 100, cleared only on a shot tick while heat is below 80.
	/// </summary>
	bool peregrev;
	ZenitkaCel cel;
	List<ZenitkaCel>	listCeley;
	/// <summary>
	/// Grows with each chosen target and is never cleared, so every target is engaged once at most.
	/// </summary>
	List <GameObject> listLast;

	class ZenitkaCel
	{//Описание цели
		public GameObject obgect;
		public Transform pointFire;
		public  int type; //1-bomber 2-shturm
		public BomberScript  bomberScript;
		public ShturmovikScript shturmScript;
		public float distance;
	}

	public int livelBullet;
	/// <summary>
	/// 0 skips Update entirely; other values do not change any speed here.
	/// </summary>
	public int DoablSpeed = 1;

	void Start () {
		thisStvol = 1;
		intervalShooting = 0.3f;
		listBulletFire = new  List <Transform>();
		listBulletOffFire = new  List <Transform>();
		termValueZenitki = 0f;
		peregrev = false;
		listCeley = new List<ZenitkaCel>();
		listLast = new List<GameObject> ();
	}

	void Update () {
		if (DoablSpeed == 0)
			return;

		//ищем цель, координаты цели, стреляем
		if (cel == null) {
			//Поиск бомбера в миссии
			GameObject[] searchGO;
			searchGO = GameObject.FindGameObjectsWithTag ("bomber");
			foreach (GameObject res in searchGO) {
				if (res.GetComponent<BomberScript> ().lives > 0) {
					if (Islast (res) == true) {
						continue;
					}
					//Поиск в дистанции 400
					float mydist = Vector2.Distance (new Vector2 (res.transform.position.x, res.transform.position.z), new Vector2 (transform.position.x, transform.position.z)); 
					// Horizontal only, and a minimum of 50 keeps aircraft almost overhead from
					// being chosen, e.g. one at 30 units is skipped.
					if (mydist <= 400f && mydist > 50f) {
						//добавляем в список целей
						ZenitkaCel itCel = new ZenitkaCel ();
						itCel.obgect = res;
						itCel.pointFire = res.transform.Find ("pointFire");
						itCel.type = 1;
						itCel.bomberScript = res.GetComponent<BomberScript> ();
						itCel.distance = mydist;
						listCeley.Add (itCel);
					}
				}
			}

			//Поиск штурмовика в миссии
			GameObject[] searchGOShturm;
			searchGOShturm = GameObject.FindGameObjectsWithTag ("Shturmovik");
			foreach (GameObject res in searchGOShturm) {
				if (res.GetComponent<ShturmovikScript> ().lives > 0) {
					if (Islast (res) == true) {
						continue;
					}
					//Поиск в дистанции 400
					float mydist = Vector2.Distance (new Vector2 (res.transform.position.x, res.transform.position.z), new Vector2 (transform.position.x, transform.position.z)); 
					if (mydist <= 400f && mydist > 50f) {
						//добавляем в список целей
						ZenitkaCel itCel = new ZenitkaCel ();
						itCel.obgect = res;
						itCel.pointFire = res.transform.Find ("pointFire");
						itCel.type = 2;
						itCel.shturmScript = res.GetComponent<ShturmovikScript> ();
						itCel.distance = mydist;
						listCeley.Add (itCel);
					}
				}
			}


			if (listCeley.Count > 0) {
				//выбираем ближайшую цель
				ZenitkaCel nearCel = new ZenitkaCel();
				foreach (ZenitkaCel res in listCeley) {
					if (nearCel.obgect == null) {
						nearCel = res;
					} else {
						if (res.distance < nearCel.distance)
							nearCel = res;
					}
				}
				if (nearCel.obgect != null) {
					cel = nearCel;
					listLast.Add (nearCel.obgect);
				}
				listCeley.Clear ();

			}
		}
		if (cel == null) {
			fire = false;
		} else {
			//наводка на цель
			Quaternion lTargetRotation = Quaternion.LookRotation (-(transform.position - new Vector3 (cel.pointFire.transform.position.x, transform.position.y, cel.pointFire.transform.position.z )));
			transform.rotation = Quaternion.Lerp (transform.rotation, lTargetRotation, Time.deltaTime * 2f);

			//Узнаем угол прицеливания для корпуса
			float myAngleType1 = Quaternion.Angle (transform.rotation, lTargetRotation);

			Quaternion lTargetRotation2 = Quaternion.LookRotation (cel.pointFire.transform.position - zenitkaBashnya.position);
			zenitkaBashnya.rotation = Quaternion.Lerp (zenitkaBashnya.rotation, lTargetRotation2, Time.deltaTime * 1.5f);

			//Узнаем угол прицеливания для башни
			float myAngleType2 = Quaternion.Angle (zenitkaBashnya.rotation, lTargetRotation2);

			// Both body and turret must be within 5 degrees before the shot timer runs.
			if (myAngleType1 <= 5f && myAngleType2 <= 5f) {
				//разрешаем огонь прицелились
				fire = true;
			} else {
				fire = false;
			}

		}


		//Проверка дальности в любом случае
		if (cel != null) {
			float mydist = Vector2.Distance (new Vector2 (cel.pointFire.transform.position.x, cel.pointFire.transform.position.z), new Vector2 (transform.position.x, transform.position.z)); 
			if (cel.type == 1) {
				// Dropping needs under 50 or over 500 while picking needs 50 to 400, so a target
				// between 400 and 500 stays engaged.
				if (mydist < 50f || mydist > 500f || cel.bomberScript.lives <= 0) {
					//цель потеряна
					cel = null;
				}
			} else {
				if (mydist < 50f || mydist > 500f || cel.shturmScript.lives <= 0) {
					//цель потеряна
					cel = null;
				}
			}

		}

		//Прогрев и охлаждение ствола
		if (fire == true) {
			// Cooling while locked out happens only on frames with fire true; when fire is false
			// the else branch below cools instead.
			if (peregrev && termValueZenitki > 0) {
				termValueZenitki -= 0.1f;
			}
			timePassed += Time.deltaTime;
			if (timePassed >= intervalShooting) {
				timePassed = 0;

				//Определяем перегрев зениток
				if (peregrev) {
					//пропуск прогрева, будет отчет до 80
					if (termValueZenitki < 80) {
						// The latch clears on a timer tick, so leaving it costs that tick's shot.
						// From 100 it takes 200 cooling frames to get under 80, about 3.3 s at 60
						// fps.
						peregrev = false;
					}
				} else {
					if (thisStvol == 1) {
						//Огонь стволик 1
						Fire (liftStvol);
						thisStvol = 2;
					} else {
						//Огонь правый стволик 2
						Fire (rightStvol);
						thisStvol = 1;
					}
					if (termValueZenitki < 100) {
						// From cold, 66 shots give 99 and the 67th gives 100.5, clamped to 100
						// below, about 20 s of steady fire at 0.3 s per shot.
						termValueZenitki += 1.5f;
					}
					if (termValueZenitki >= 100) {
						termValueZenitki = 100;
						peregrev = true;
					}
				}
			}
		} else {
			// Cooling stops once heat is no longer positive, so it can end just below 0, e.g. 0.05
			// becomes -0.05. This branch never clears peregrev.
			if (termValueZenitki > 0) {
				termValueZenitki -= 0.1f;
			}
		}
	}


	bool Islast (GameObject obgect)
	{
		bool found = false;
		foreach (GameObject res in listLast) {
			if (res == obgect) {
				found = true;
				break;
			}
		}
		return found;
	}

	void Fire (Transform tekStvol)
	{
		//Анимация ствола
			Animation anim = tekStvol.GetComponent<Animation> ();
			anim.Play ("Fire");

		AudioSource aus = GetComponent<AudioSource> ();
		// valueSound is scaled by 1/100, so 50 gives volume 0.5; the main camera needs a
		// DefenderController.
		aus.volume = Camera.main.GetComponent<DefenderController> ().valueSound/100f;
		aus.Play ();

		numberBullet++;
		if (numberBullet > 3)
			numberBullet = 1;

		//Выстрел
		Transform tekPlace;
		if (thisStvol == 1) {
			tekPlace = pointBulletLeft;
		} else {
			tekPlace = pointBulletRight;
		}

		//Выпуск снаряда
		Transform tekBullet;
		if (listBulletFire.Count > 0) {
			//есть свободные снаряды
			tekBullet = listBulletFire [0];
			tekBullet.gameObject.SetActive (true);
			listBulletFire.Remove (listBulletFire [0]);
			tekBullet.SetParent (tekPlace);
			// Parent, zero, unparent: the shell starts at the muzzle, with obrazec applied
			// relative to the muzzle's rotation.
			tekBullet.localPosition = Vector3.zero;
			tekBullet.localRotation = obrazec;
			tekBullet.parent = null;
			tekBullet.GetComponent<Rigidbody> ().isKinematic = true;
			tekBullet.GetComponent<Rigidbody> ().isKinematic = false;
			float f = Random.Range (0.6f, 1.2f);
			// Thrust runs along -forward at 240 to 480 (400 times 0.6 to 1.2), with up to 11
			// sideways either way.
			tekBullet.GetComponent<Rigidbody> ().AddForce (tekBullet.forward * -400f *f);
			f = Random.Range (-1.1f, 1.1f);
			tekBullet.GetComponent<Rigidbody> ().AddForce (tekBullet.right *f * 10f);
			listBulletOffFire.Add (tekBullet);
		} else {
			//свободных снарядов нет, нужно клонировать
			tekBullet = Instantiate (prefBulletZenitki, tekPlace);
			tekBullet.localPosition = Vector3.zero;
			tekBullet.Rotate (-6f, 0f, 0f);
			obrazec = tekBullet.localRotation;
			tekBullet.parent = null;
			float f = Random.Range (0.6f, 1.2f);
			tekBullet.GetComponent<Rigidbody> ().AddForce (tekBullet.forward * -400f*f);
			f = Random.Range (-1.1f, 1.1f);
			tekBullet.GetComponent<Rigidbody> ().AddForce (tekBullet.right *f  *10f);
			tekBullet.GetComponent<BulletScript> ().mainCamera = transform;
			tekBullet.GetComponent<BulletScript> ().indexGun = 4;
			tekBullet.GetComponent<BulletScript> ().livel = livelBullet;
			listBulletOffFire.Add (tekBullet);
		}
		tekBullet.Find ("Tracer").gameObject.SetActive (true);


		//Дым из ствола
		for (int i = 0; i < tekPlace.childCount; i++) {
			tekPlace.GetChild (i).GetComponent<ParticleSystem> ().Play ();
		}
	}



	public void RemovBullet(Transform bullet)
	{// перемещаем выстреленный патрон из  listBulletOffFire в listBulletFire
		// Stops right after Remove so the changed List is not enumerated further; unknown shells
		// are ignored.
		foreach (Transform res in listBulletOffFire) {//хотя бы один выстрелен?
			if (res == bullet) {//хотя бы один выстрелен найден
				bullet.gameObject.SetActive (false);
				listBulletOffFire.Remove (res);
				listBulletFire.Add (bullet);
				break;
			}
		}
	}

}
