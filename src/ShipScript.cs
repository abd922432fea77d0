/*
 * Drives an enemy ship. It sails forward until it passes its closest approach to the main camera,
 * fires its guns at the camera every 7 seconds while within 350 units, and mirrors its position on
 * a radar panel. Player bullets, rockets and water mines reduce lives through OnTriggerEnter,
 * which also updates PlayerPrefs kill counters and achievements, awards points and starts the
 * death animation. After lives reach zero, Update counts dTime again and destroys the ship 10
 * seconds later. dTime is shared by the fire timer and that removal countdown, so the hit handler
 * resets it at death.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipScript : MonoBehaviour
{
    /// <summary>
    /// Gun transforms; each one aims and spawns a bullet per volley. The count also classifies the
    /// ship: exactly one gun is scored as a support ship (450 points), any other count as a cruiser
    /// (700 points).
    /// </summary>
    public List<Transform> listOrudiy;
    public int speed;
    /// <summary>
    /// Seconds accumulated toward the next volley while alive and in range, and toward
    /// self-destruction after death.
    /// </summary>
    float dTime;
    /// <summary>
    /// Multiplier on travel speed and gun turn rate; at 0 or below Update acts on no branch,
    /// freezing movement, firing, the radar icon and the post-death countdown.
    /// </summary>
    public int DoablSpeed=1;

    /// <summary>
    /// Smallest camera distance seen so far; starting at 9999 makes the first frame always record a
    /// value.
    /// </summary>
    float minDist;
    public bool stop; // Если корабль остановился

    public Transform prefBulletPushki;

    public Transform prefExplosion;
    public Transform prefBigExplosion;

    public int lives;

    public Transform prefMini;

    Transform radarModel;
    public Transform groupRadar;

    void Start()
    {
        stop = false;
        minDist = 9999;
    }

    void Update()
    {
        if (lives > 0 && DoablSpeed>0)
        {
            // Guns only charge while the camera is within 350 units; outside that range dTime
            // keeps its value rather than resetting.
            if (Vector3.Distance(transform.position, Camera.main.transform.position) <= 350)
            {
                dTime += Time.deltaTime;

                if (dTime >= 7)
                {
                    // Навестись на игрока и выстрелить
                    foreach (Transform probPushka in listOrudiy)
                    {
                        Quaternion tarRot = Quaternion.LookRotation(Camera.main.transform.position - probPushka.position);
                        // Quaternion.Lerp clamps t to 1, so with DoablSpeed 1 (t = 10) each gun
                        // snaps straight onto the camera direction in one frame.
                        probPushka.rotation = Quaternion.Lerp(probPushka.rotation, tarRot, 10 * DoablSpeed);
                        // Пуля
                        Transform bulletPushki = Instantiate(prefBulletPushki, probPushka);
                        bulletPushki.localPosition = Vector3.zero;
                        bulletPushki.parent = null;
                        float rand = Random.Range(0.6f, 1.2f);
                        // Base force 250 scaled by 0.6 to 1.2 gives 150 to 300 along the bullet's
                        // forward, varying how far each shot travels.
                        bulletPushki.GetComponent<Rigidbody>().AddForce(bulletPushki.forward * 250f * rand);
                    }
                    dTime = 0;
                }


            }

            // The ship moves until the camera distance starts growing, meaning it has passed its
            // closest point, then stops; it may move again once more than 250 units away.
            if (!stop)
            {
                if (minDist >= Vector3.Distance(transform.position, Camera.main.transform.position))
                {
                    minDist = Vector3.Distance(transform.position, Camera.main.transform.position);
                }else
                {
                    stop = true;
                }
                // World-space translate along the ship's own forward, so speed is units per second
                // scaled by DoablSpeed.
                transform.Translate(transform.forward * speed * Time.deltaTime * DoablSpeed, Space.World);
            }else
            {
                if (Vector3.Distance(transform.position, Camera.main.transform.position) > 250)
                {
                    stop = false;
                }
            }

            // The radar icon is created on the first live frame with a fixed heading taken from
            // the ship's yaw, and only positioned from the next frame on.
            if (radarModel == null)
            {
                // Создание миникорабля на радаре
                radarModel = Instantiate(prefMini, groupRadar);
                radarModel.localRotation = Quaternion.Euler(new Vector3(0, 0, -(transform.rotation.eulerAngles.y)));
            }
            else
            {
                // World x and z are divided by 7 into the panel's x and y; a ship at (70, 0, -140)
                // shows at (10, -20, 0).
                radarModel.localPosition = new Vector3(transform.position.x / 7, transform.position.z / 7, 0);
            }

        }else // корабли уходят 
        {
            // This branch only acts once lives are 0 or below; the hit handler zeroed dTime at
            // death, so removal comes a full 10 seconds later.
            if (DoablSpeed > 0)
            {
                dTime += Time.deltaTime;

                if (dTime >= 10)
                {
                    Destroy(gameObject);
                }
            }
        }

    }

    /// <summary>
    /// Invoked by an animation event; plays each child named "Particle" under every non-null gun,
    /// and spawns no bullets itself.
    /// </summary>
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
        // Bullets only count while the ship is alive, which keeps a dead ship from being scored or
        // killed twice.
        if (collision.transform.tag == "myBullet")
        {
            if (lives > 0)
            {
                Transform exp;

                // indexGun picks the weapon and livel its upgrade level; an indexGun other than 1
                // or 2 deals no damage, but the bullet is still destroyed below.
                int indexGun = collision.transform.GetComponent<BulletScript>().indexGun;
                int levl = collision.transform.GetComponent<BulletScript>().livel;

                // Gun 1 deals 5, or 10 at level 2, and spawns the small explosion at the bullet's
                // position.
                if (indexGun == 1)
                {
                    if (levl == 2)
                    {
                        lives -= 10;
                    }else
                    {
                        lives -= 5;
                    }

                    //////////// Ачивка и статистика /////////////
                    if (listOrudiy.Count == 1) // АЧИВКА  и СТАТИСТИКА Уничтожение конвоя малого
                    {
                        if (lives <= 0)
                        {
                            // Counter
                            int ubil = PlayerPrefs.GetInt("countKillsSupportShips") + 1; // За все время
                            // The 500, 50 and 5 tiers are each tested independently, and AddAchive
                            // is only called while neither the level key nor its Add-prefixed key
                            // is set; a stored count of 49 gives ubil 50, which passes the 50 and
                            // 5 tests.
                            if (ubil >= 500) { if (PlayerPrefs.GetInt("achivKillerSupportShips3stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerSupportShips3stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerSupportShips", 3); } } if (ubil >= 50) { if (PlayerPrefs.GetInt("achivKillerSupportShips2stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerSupportShips2stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerSupportShips", 2); } } if (ubil >= 5) { if (PlayerPrefs.GetInt("achivKillerSupportShips1stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerSupportShips1stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerSupportShips", 1); } }
                            // The count is saved only below 500, so the stored total stops at 499
                            // and every later kill recomputes 500 and rechecks the top tier.
                            if (ubil < 500) { PlayerPrefs.SetInt("countKillsSupportShips", ubil); PlayerPrefs.Save(); }
                            // Total Count
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
                        }

                    }
                    else // АЧИВКА  и СТАТИСТИКА Уничтожение конвоя крейсера
                    {
                        if (lives <= 0)
                        {
                            // Counter
                            int ubil = PlayerPrefs.GetInt("countKillsCruisers") + 1;   // За все время
                            if (ubil >= 500) { if (PlayerPrefs.GetInt("achivKillerCruisers3stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerCruisers3stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerCruisers", 3); } } if (ubil >= 50) { if (PlayerPrefs.GetInt("achivKillerCruisers2stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerCruisers2stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerCruisers", 2); } } if (ubil >= 5) { if (PlayerPrefs.GetInt("achivKillerCruisers1stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerCruisers1stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerCruisers", 1); } }
                            if (ubil < 500) { PlayerPrefs.SetInt("countKillsCruisers", ubil); PlayerPrefs.Save(); }
                            // Total Count
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
                        }
                    }

                    exp = Instantiate(prefExplosion);
                    exp.position = collision.transform.position;
                }


                // Gun 2 deals 50, or 100 at level 2, with the big explosion; unlike gun 1, its
                // kills also call AddKillsRow and every hit calls AddHitsRow.
                if (indexGun == 2)
                {
                    if (levl == 2)
                    {
                        lives -= 100;
                    }
                    else
                    {
                        lives -= 50;
                    }

                    //////////// Ачивка и статистика /////////////
                    if (listOrudiy.Count == 1) // АЧИВКА  и СТАТИСТИКА Уничтожение конвоя малого
                    {
                        if (lives <= 0)
                        {
                            // Counter
                            int ubil = PlayerPrefs.GetInt("countKillsSupportShips") + 1; // За все время
                            if (ubil >= 500) { if (PlayerPrefs.GetInt("achivKillerSupportShips3stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerSupportShips3stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerSupportShips", 3); } } if (ubil >= 50) { if (PlayerPrefs.GetInt("achivKillerSupportShips2stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerSupportShips2stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerSupportShips", 2); } } if (ubil >= 5) { if (PlayerPrefs.GetInt("achivKillerSupportShips1stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerSupportShips1stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerSupportShips", 1); } }
                            if (ubil < 500) { PlayerPrefs.SetInt("countKillsSupportShips", ubil); PlayerPrefs.Save(); }
                            // Total Count
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
                            // Counter KillsRow
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddKillsRow();
                        }

                    }
                    else // АЧИВКА  и СТАТИСТИКА Уничтожение конвоя крейсера
                    {
                        if (lives <= 0)
                        {
                            // Counter
                            int ubil = PlayerPrefs.GetInt("countKillsCruisers") + 1;   // За все время
                            if (ubil >= 500) { if (PlayerPrefs.GetInt("achivKillerCruisers3stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerCruisers3stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerCruisers", 3); } } if (ubil >= 50) { if (PlayerPrefs.GetInt("achivKillerCruisers2stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerCruisers2stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerCruisers", 2); } } if (ubil >= 5) { if (PlayerPrefs.GetInt("achivKillerCruisers1stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerCruisers1stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerCruisers", 1); } }
                            if (ubil < 500) { PlayerPrefs.SetInt("countKillsCruisers", ubil); PlayerPrefs.Save(); }
                            // Total Count
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
                            // Counter KillsRow
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddKillsRow();
                        }
                    }
                    // Counter HitsRow
                    Camera.main.transform.GetComponent<AchivmentsScript>().AddHitsRow();


                    exp = Instantiate(prefBigExplosion);
                    exp.position = collision.transform.position;
                }
                // The bullet is removed whether or not it did damage.
                Destroy(collision.transform.gameObject);

                // Если уничтожены
                if (lives <= 0)
                {
                    // Restarts dTime so Update's removal countdown runs the full 10 seconds from
                    // death.
                    dTime = 0;
                    if (listOrudiy.Count == 1)
                    {
                        Camera.main.transform.GetComponent<DefenderController>().AddPoint(450);
                    }
                    else
                    {
                        Camera.main.transform.GetComponent<DefenderController>().AddPoint(700);
                    }

                    // Death switches off both damage smoke effects and turns on Particle3; all
                    // three children must exist under the ship for Find to succeed.
                    GetComponent<Animation>().Play("Death");
                    transform.Find("Particle1").gameObject.SetActive(false);
                    transform.Find("Particle2").gameObject.SetActive(false);
                    transform.Find("Particle3").gameObject.SetActive(true);
                    // The ship is passed to DefenderController.CheckOutEnemies, and its radar icon
                    // is destroyed so the panel no longer shows it.
                    Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);

                    // Удаление миникорабля
                    if (radarModel != null)
                    {
                        Destroy(radarModel.gameObject);
                    }
                }

                // Smoke tiers depend on speed: ships below 70 smoke at 100 lives and heavily at
                // 50, faster ones at 60 and 30; at speed 40 and 45 lives, Particle1 goes off and
                // Particle2 on. A dead ship matches no tier.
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

        // Rockets and water mines kill outright regardless of remaining lives and award the same
        // points, but update no kill counters, achievements or streaks.
        if (collision.transform.tag == "raceta" || collision.transform.tag == "WaterMine")
        {
            if (lives > 0)
            {
                lives = 0;

                Transform exp = Instantiate(prefBigExplosion);
                exp.position = collision.transform.position;
                Destroy(collision.transform.gameObject);

                dTime = 0;
                if (listOrudiy.Count == 1)
                {
                    Camera.main.transform.GetComponent<DefenderController>().AddPoint(450);
                }
                else
                {
                    Camera.main.transform.GetComponent<DefenderController>().AddPoint(700);
                }

                GetComponent<Animation>().Play("Death");
                transform.Find("Particle1").gameObject.SetActive(false);
                transform.Find("Particle2").gameObject.SetActive(false);
                transform.Find("Particle3").gameObject.SetActive(true);
                Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);

                // Удаление миникорабля
                if (radarModel != null)
                {
                    Destroy(radarModel.gameObject);
                }
            }
        }
    }
}
