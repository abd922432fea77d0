/*
 * Drives a two-barrel anti-aircraft gun. While fire is set, Update shoots every 0.3 seconds,
 * alternating left and right barrels, and each shot adds heat; at 92 the gun locks until it cools
 * below 75. Fire launches a bullet from the current barrel's spawn point, reusing an inactive
 * pooled bullet before it instantiates a new one, and charges one round to DefenderController.
 * RemovBullet returns a finished bullet to that pool. Heat shows both as an indicator turned by
 * ReloadIndikatorFire and as an Image fill of heat divided by 100.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZenikaScript : MonoBehaviour
{
    public GameObject GlobalObject;
    /// <summary>
    /// While true, Update shoots and heat builds; while false, heat cools toward 10.
    /// </summary>
    public bool fire;
    public Transform liftStvol;
    public Transform rightStvol;
    public Transform pointBulletLeft;
    public Transform pointBulletRight;
    public Transform prefBulletZenitki;
    /// <summary>
    /// Heat level, starting at 10 and capped at 92; the bar shows heat/100, so it ranges from about
    /// 0.1 to 0.92.
    /// </summary>
    private float termValueZenitki;
    public Transform indikatorFire;

    /// <summary>
    /// Barrel that fires next, 1 for left and 2 for right. Fire reads it to pick the spawn point,
    /// so Update must toggle it only after calling Fire.
    /// </summary>
    private int thisStvol;
    private float intervalShooting;
    private float timePassed;
    /// <summary>
    /// Set by SetEndBullet, and nothing in this class clears it, so once it is true the gun stops
    /// firing for good while heat keeps updating.
    /// </summary>
    private bool endBullet;
    /// <summary>
    /// Pool of inactive bullets ready for reuse, filled by RemovBullet.
    /// </summary>
    private List<Transform> listBulletFire;
    /// <summary>
    /// Bullets in flight; RemovBullet moves them back to the pool.
    /// </summary>
    private List<Transform> listBulletOffFire;
    /// <summary>
    /// Local rotation of the first bullet instantiated, reapplied to each reused bullet; only
    /// instantiated bullets reach the pool, so it is set before it is ever read.
    /// </summary>
    private Quaternion obrazec;
    public bool Tracer;
    /// <summary>
    /// Copied into a bullet's BulletScript only when that bullet is instantiated; a reused bullet
    /// keeps the value it got then.
    /// </summary>
    public int livelBullet;
    private int numberBullet;

    /// <summary>
    /// Overheat lock: set when heat reaches 92 and cleared on a firing tick once heat is below 75;
    /// only the firing branch clears it.
    /// </summary>
    private bool peregrev;

    /// <summary>
    /// Halves the heat gained per shot, 1.5 instead of 3.
    /// </summary>
    public bool secondStvol;

    public Image zenitkaTerm;

    /// <summary>
    /// When true, Update returns at once, freezing shooting, cooling and the heat bar.
    /// </summary>
    public bool pause;

	// Use this for initialization
	void Start ()
    {
        thisStvol = 1;
        intervalShooting = 0.3f;
        listBulletFire = new List<Transform>();
        listBulletOffFire = new List<Transform>();
        termValueZenitki = 10;
        peregrev = false;
        pause = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (pause)
        {
            return;
        }

        if (fire)
        {
            // While locked with fire held, heat drains 0.1 per frame, so the rate follows frame
            // rate: at 60 fps, heat falls from 92 to below 75 in about 170 frames, near 2.8
            // seconds.
            if (peregrev && termValueZenitki > 0)
            {
                termValueZenitki -= 0.1f; //уменьшаем показания перегрева, когда охлаждаем
                ReloadIndikatorFire(termValueZenitki, false);
            }
            timePassed += Time.deltaTime;
            if (timePassed >= intervalShooting)
            {
                // Reset to 0 rather than reduced by the interval, so at most one shot fires per
                // tick.
                timePassed = 0;
                if (endBullet || peregrev) //если закончились снаряды остановить стрельбу, если перегрев, то тоже
                {
                    if (peregrev && termValueZenitki < 75f)
                    {
                        peregrev = false;
                    }
                }
                else //если нет, то стрелять
                {
                    if (thisStvol == 1)
                    {
                        Fire(liftStvol);
                        thisStvol = 2;
                    }
                    else
                    {
                        Fire(rightStvol);
                        thisStvol = 1;
                    }

                    // Example: starting at 10 and gaining 3 per shot, heat reaches 91 after 27
                    // shots; the 28th gives 94, which is clamped to 92 and sets the lock. With
                    // secondStvol, gaining 1.5 per shot, it takes 55 shots.
                    if (termValueZenitki < 92)//записываем показания перегрева - если показания меньше 92, то показываем их
                    {
                        if (secondStvol)
                        {
                            termValueZenitki += 1.5f;
                        }
                        else
                        {
                            termValueZenitki += 3;
                        }


                        if (termValueZenitki > 92)
                        {
                            termValueZenitki = 92;
                        }
                        ReloadIndikatorFire(termValueZenitki, true);
                    }
                    if (termValueZenitki >= 92) //если перегрев, то прекращаем стрельбу
                    {
                        termValueZenitki = 92;
                        peregrev = true;
                    }
                }               
            }
        }
        else
        {
            //вывод информации о перегреве 
            if (termValueZenitki > 10) //если перегрев больше 10, то уменьшаем его
            {
                // Idle cooling stops once heat is no longer above 10; the lock flag keeps its
                // value until the next firing tick.
                termValueZenitki -= 0.1f;
                ReloadIndikatorFire(termValueZenitki, false);
            }
        }

        // The heat bar updates only while GlobalObject is active.
        if (GlobalObject.activeSelf)
        {
            //вывод информации о перегреве 
            zenitkaTerm.fillAmount = termValueZenitki/100f;
        }


    }

    /// <summary>
    /// Fires one round from the given barrel: it plays the animation and sound, launches a bullet,
    /// plays the muzzle particles and deducts one round through DefenderController.
    /// </summary>
    private void Fire(Transform tekStvol)
    {      
        Animation anim = tekStvol.GetComponent<Animation>();
        anim.Play("Fire");

        AudioSource aus = GlobalObject.GetComponent<AudioSource>();
        // valueSound is divided by 100 to give the AudioSource volume, so 50 gives 0.5.
        aus.volume = GetComponent<DefenderController>().valueSound / 100f;
        aus.Play();

        numberBullet += 1;
        if (numberBullet > 3)
        {
            numberBullet = 1;
        }

        Transform pointBullet;

        if (thisStvol == 1)
        {
            pointBullet = pointBulletLeft;
        }
        else
        {
            pointBullet = pointBulletRight;
        }

        Transform newBullet;

        // Reuses the first pooled bullet when one exists; otherwise instantiates a new one.
        if (listBulletFire.Count > 0)
        {
            newBullet = listBulletFire[0];
            newBullet.gameObject.SetActive(true);
            listBulletFire.Remove(listBulletFire[0]);
            // Parenting to the spawn point, setting the local pose, then unparenting places the
            // bullet at the point's world position and orientation while leaving it free in the
            // scene.
            newBullet.SetParent(pointBullet);
            newBullet.localPosition = Vector3.zero;
            newBullet.localRotation = obrazec;
            newBullet.parent = null;
            newBullet.GetComponent<Rigidbody>().isKinematic = true;
            newBullet.GetComponent<Rigidbody>().isKinematic = false;
            // The force is applied along -forward with magnitude 400, so the bullet travels
            // opposite its own forward axis.
            newBullet.GetComponent<Rigidbody>().AddForce(newBullet.forward * -400);
            listBulletOffFire.Add(newBullet);
        }
        else
        {
            newBullet = Instantiate(prefBulletZenitki, pointBullet);
            newBullet.localPosition = Vector3.zero;
            obrazec = newBullet.localRotation;
            newBullet.parent = null;
            newBullet.GetComponent<Rigidbody>().AddForce(newBullet.forward * -400);
            newBullet.GetComponent<BulletScript>().mainCamera = transform;
            newBullet.GetComponent<BulletScript>().livel = livelBullet;
            listBulletOffFire.Add(newBullet);
        }

        // Set on every shot because a pooled bullet keeps whatever tracer state it had; the bullet
        // needs a child named Tracer and a TrailRenderer.
        if (Tracer)
        {
            newBullet.Find("Tracer").gameObject.SetActive(true);
            newBullet.GetComponent<TrailRenderer>().enabled = true;
        }
        else
        {
            newBullet.Find("Tracer").gameObject.SetActive(false);
            newBullet.GetComponent<TrailRenderer>().enabled = false;
        }

        // Every child of the spawn point must carry a ParticleSystem; otherwise GetComponent
        // returns null and Play throws.
        for (int i = 0; i < pointBullet.childCount; i++)
        {
            pointBullet.GetChild(i).GetComponent<ParticleSystem>().Play();
        }

        GetComponent<DefenderController>().RemovePatronsZenitka(1);
    }

    /// <summary>
    /// Shows the indicator only while firing with heat strictly between 10 and 90, turned to match
    /// the heat; every other call hides it.
    /// </summary>
    private void ReloadIndikatorFire(float value, bool isFire)
    {
        if (isFire)
        {
            if (value > 10 && value < 90)
            {
                float tr = value / 100;

                // The two adjustments run in turn, and the second one tests the already adjusted
                // value. For example, 30 gives 0.3 × 1.08 = 0.324 and 70 gives 0.7 × 0.96 = 0.672.
                // At 49, 0.49 × 1.03 = 0.5047, which then exceeds 0.5 and becomes about 0.4946.
                if (tr < 0.4)
                {
                    tr *= 1.08f;
                }
                else if (tr < 0.5)
                {
                    tr *= 1.03f;
                }

                if (tr > 0.6)
                {
                    tr *= 0.96f;
                }
                else if (tr > 0.5)
                {
                    tr *= 0.98f;
                }

                // Resetting first makes the angle absolute instead of adding to the previous turn:
                // tr 0.324 turns it -116.64 degrees about z.
                indikatorFire.rotation = Quaternion.identity;
                indikatorFire.Rotate(Vector3.forward * (-360 * tr));

                //индикатор перегрева 
                indikatorFire.gameObject.SetActive(true);
            }
            else
            {
                indikatorFire.gameObject.SetActive(false);
            }
        }
        else
        {
            //индикатор перегрева 
            indikatorFire.gameObject.SetActive(false);
        }
    }


    public void SetEndBullet()
    {
        endBullet = true;
    }

    /// <summary>
    /// Finds the bullet in the in-flight list, deactivates it and moves it to the pool; a bullet
    /// not in that list is ignored, so it cannot be pooled twice.
    /// </summary>
    public void RemovBullet(Transform bullet)
    {
        foreach(Transform tr in listBulletOffFire)
        {
            if(tr == bullet)
            {
                bullet.gameObject.SetActive(false);
                // The break right after Remove ends the foreach before the changed list is
                // enumerated again, which would otherwise throw.
                listBulletOffFire.Remove(tr);
                listBulletFire.Add(bullet);
                break;
            }
        }
    }
}
