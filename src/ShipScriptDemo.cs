/*
 * Enemy ship that fires at the Transform cel instead of the camera, with no speed multiplier,
 * radar icon, kill statistics or points. The first volley comes after 9 seconds and later ones
 * every 2 seconds; without a target the timer is held at zero. Movement still follows the camera:
 * the ship stops after its closest approach and resumes, with minDist reset, beyond 250 units.
 * Bullets and rockets reduce lives, and at zero the ship plays its death animation and is
 * destroyed 10 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipScriptDemo : MonoBehaviour
{
    public List<Transform> listOrudiy;
    /// <summary>
    /// Target for the guns; while null no volleys fire and dTime stays 0.
    /// </summary>
    public Transform cel;
    public int speed;
    float dTime;

    float minDist;
    public bool stop; // Если корабль остановился

    public Transform prefBulletPushki;

    public Transform prefExplosion;
    public Transform prefBigExplosion;

    public int lives;

    /// <summary>
    /// Selects the 9-second wait before the first volley; cleared on the first shot so later
    /// volleys come every 2 seconds.
    /// </summary>
    bool firstFire = true;

    void Start()
    {
        stop = false;
        minDist = 9999;
    }

    void Update()
    {
        if (lives > 0)
        {
            if (cel != null)
            {
                dTime += Time.deltaTime;

                if ((dTime >= 9 && firstFire == true) || (dTime >= 2 && firstFire == false))
                {
                    firstFire = false;
                    // Навестись на игрока и выстрелить
                    foreach (Transform probPushka in listOrudiy)
                    {
                        Quaternion tarRot = Quaternion.LookRotation(cel.position - probPushka.position);
                        // A t of 20 is clamped to 1 by Quaternion.Lerp, so each gun points
                        // straight at cel.
                        probPushka.rotation = Quaternion.Lerp(probPushka.rotation, tarRot, 20f);
                        // Пуля
                        Transform bulletPushki = Instantiate(prefBulletPushki, probPushka);
                        bulletPushki.localPosition = Vector3.zero;
                        bulletPushki.parent = null;
                        float rand = Random.Range(0.6f, 1.2f);
                        bulletPushki.GetComponent<Rigidbody>().AddForce(bulletPushki.forward * 250f * rand);
                    }
                    dTime = 0;
                }
            }
            else
            {
                // Holding dTime at zero makes a newly assigned target wait the full delay, 9
                // seconds before the first volley or 2 seconds after it.
                dTime = 0;
            }
            if (!stop)
            {
                if (minDist >= Vector3.Distance(transform.position, Camera.main.transform.position))
                {
                    minDist = Vector3.Distance(transform.position, Camera.main.transform.position);
                }
                else
                {
                    stop = true;
                }
                transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
            }
            else
            {
                if (Vector3.Distance(transform.position, Camera.main.transform.position) > 250)
                {
                    stop = false;
                    // Resetting minDist lets the ship travel until it passes its next closest
                    // approach instead of stopping again on the following frame.
                    minDist = 9999;
                }
            }
        }
        else // корабли уходят 
        {
            // dTime was zeroed at death, so the object is destroyed 10 seconds after lives reach
            // 0.
            dTime += Time.deltaTime;

            if (dTime >= 10)
            {
                Destroy(gameObject);
            }

        }

    }

    void Fire()// Вызывается с анимации
    {
        foreach (Transform orudie in listOrudiy)
        {
            if (orudie != null)
            {
                for (int i = 0; i < orudie.childCount; i++)
                {
                    Transform podelem = orudie.GetChild(i);
                    if (podelem.name == "Particle")
                    {
                        podelem.GetComponent<ParticleSystem>().Play();
                    }
                }
            }
        }
    }

    // Обработка столкновения
    void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.tag == "myBullet")
        {
            if (lives > 0)
            {
                Transform exp;

                // Damage is fixed per gun, 5 or 50, with no upgrade level; any other indexGun
                // deals nothing, though the bullet is still destroyed.
                int indexGun = collision.transform.GetComponent<BulletScript>().indexGun;
                if (indexGun == 1)
                {
                    lives -= 5;
                    exp = Instantiate(prefExplosion);
                    exp.position = collision.transform.position;
                }

                if (indexGun == 2)
                {
                    lives -= 50;
                    exp = Instantiate(prefBigExplosion);
                    exp.position = collision.transform.position;
                }
                Destroy(collision.transform.gameObject);

                // Если уничтожены
                if (lives <= 0)
                {
                    dTime = 0;
                    GetComponent<Animation>().Play("Death");
                    transform.Find("Particle1").gameObject.SetActive(false);
                    transform.Find("Particle2").gameObject.SetActive(false);
                    transform.Find("Particle3").gameObject.SetActive(true);
                }

                // Same speed-dependent smoke tiers as the live ship: below speed 70 at 100 and 50
                // lives, otherwise at 60 and 30.
                if (speed < 70)
                {
                    if (lives <= 100 && lives > 50)
                    {
                        transform.Find("Particle1").gameObject.SetActive(true);
                    }

                    if (lives <= 50 && lives > 0)
                    {
                        transform.Find("Particle1").gameObject.SetActive(false);
                        transform.Find("Particle2").gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (lives <= 60 && lives > 30)
                    {
                        transform.Find("Particle1").gameObject.SetActive(true);
                    }

                    if (lives <= 30 && lives > 0)
                    {
                        transform.Find("Particle1").gameObject.SetActive(false);
                        transform.Find("Particle2").gameObject.SetActive(true);
                    }
                }
            }
        }

        // Only rockets kill outright here; the lives check stops a second death sequence from
        // starting.
        if (collision.transform.tag == "raceta" && lives > 0)
        {
            lives = 0;

            Transform exp = Instantiate(prefBigExplosion);
            exp.position = collision.transform.position;
            Destroy(collision.transform.gameObject);

            dTime = 0;
            GetComponent<Animation>().Play("Death");
            transform.Find("Particle1").gameObject.SetActive(false);
            transform.Find("Particle2").gameObject.SetActive(false);
            transform.Find("Particle3").gameObject.SetActive(true);
        }
    }
}
