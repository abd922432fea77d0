/*
 * Drives a landing ship. It sails forward while its distance to the main camera keeps shrinking
 * and stops on the first frame that distance grows. It then starts, once, every child tagged btr
 * toward the player, and it keeps a mini-marker on the radar. Shell hits cost lives by gun and
 * level, while rockets and water mines sink it at once. Reaching zero calls Death once, which
 * records stats and achievements, sinks any BTR still aboard, scores 300 points and lets the
 * sinking ship be destroyed 10 seconds later.
 */
using UnityEngine;

public class Ship3Script : MonoBehaviour
{
    public int speed;
    float dTime;
    public int DoablSpeed=1;

    float minDist;
    public bool stop; // Если катер остановился
    bool desant; // Десант высажен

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
            if (!stop)
            {
                // minDist starts at 9999 and holds the closest distance so far; because the test
                // is >=, the ship keeps moving while the distance stays equal.
                if (minDist >= Vector3.Distance(transform.position, Camera.main.transform.position))
                {
                    minDist = Vector3.Distance(transform.position, Camera.main.transform.position);
                    transform.Translate(transform.forward * speed * Time.deltaTime * DoablSpeed, Space.World);
                }else
                {
                    stop = true;
                }
            }else if (!desant)
            {
                // Высадка десанта: точка перед катером, потом в сторону игрока
                desant = true;
                Vector3 pointDesant = transform.position + transform.forward * 15;
                Vector3 toPlayer = Camera.main.transform.position - pointDesant;
                toPlayer.y = 0;
                // Worked example: with the ship at (0,0,0) facing +z and the camera at (0,5,60),
                // pointDesant is (0,0,15), the flattened toPlayer is (0,0,45), which normalizes to
                // (0,0,1), and pointCel is (0,0,115).
                Vector3 pointCel = pointDesant + toPlayer.normalized * 100;
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).tag == "btr")
                    {
                        transform.GetChild(i).GetComponent<BTRScript>().StartBTR(pointDesant, pointCel);
                    }
                }
            }

            if (radarModel == null)
            {
                // Создание миникатера на радаре
                radarModel = Instantiate(prefMini, groupRadar);
                // The marker's rotation is set once, to z = -yaw, so a yaw of 90 gives -90. From
                // the next frame on, its position is the world x/7 and z/7: a ship at (70, y, 140)
                // sits at (10, 20, 0).
                radarModel.localRotation = Quaternion.Euler(new Vector3(0, 0, -(transform.rotation.eulerAngles.y)));
            }
            else
            {
                radarModel.localPosition = new Vector3(transform.position.x / 7, transform.position.z / 7, 0);
            }

        }else // катер тонет
        {
            // The sinking timer counts unscaled deltaTime, but only while DoablSpeed is above 0.
            // Death resets it, and the ship is destroyed after 10 seconds.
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

    // Обработка столкновения
    void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.tag == "myBullet")
        {
            // A hit on a ship that has already sunk does nothing, and the shell is left in place.
            if (lives > 0)
            {
                Transform exp;

                int indexGun = collision.transform.GetComponent<BulletScript>().indexGun;
                int levl = collision.transform.GetComponent<BulletScript>().livel;

                if (indexGun == 1)
                {
                    if (levl == 2)
                    {
                        // Gun 1 takes 5 lives (10 at level 2) and gun 2 takes 50 (100 at level 2);
                        // any other level counts as the base. Any other gun index takes no lives,
                        // but the shell is still destroyed below.
                        lives -= 10;
                    }else
                    {
                        lives -= 5;
                    }

                    exp = Instantiate(prefExplosion);
                    exp.position = collision.transform.position;
                }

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

                    // Only cannon shells feed the row counters: KillsRow on a sinking hit, and
                    // HitsRow on every hit.
                    if (lives <= 0)
                    {
                        // Counter KillsRow
                        Camera.main.transform.GetComponent<AchivmentsScript>().AddKillsRow();
                    }
                    // Counter HitsRow
                    Camera.main.transform.GetComponent<AchivmentsScript>().AddHitsRow();

                    exp = Instantiate(prefBigExplosion);
                    exp.position = collision.transform.position;
                }
                Destroy(collision.transform.gameObject);

                // Если уничтожен
                if (lives <= 0)
                {
                    Death();
                }
            }
        }

        if (collision.transform.tag == "raceta" || collision.transform.tag == "WaterMine")
        {
            if (lives > 0)
            {
                // A rocket or water mine zeroes the lives at once, however many remain.
                lives = 0;

                Transform exp = Instantiate(prefBigExplosion);
                exp.position = collision.transform.position;
                Destroy(collision.transform.gameObject);

                Death();
            }
        }
    }

    void Death()
    {
        dTime = 0;

        //////////// Ачивка и статистика /////////////
        int ubil = PlayerPrefs.GetInt("countKillsLandingShips") + 1; // За все время
        // ubil is the stored count plus 1. Each threshold of 5, 50 and 500 requests its
        // achievement level only if both its level key and its Add key are 0. For example, ubil 50
        // meets both the 50 and the 5 thresholds.
        if (ubil >= 500) { if (PlayerPrefs.GetInt("achivKillerLandingShips3stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerLandingShips3stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerLandingShips", 3); } } if (ubil >= 50) { if (PlayerPrefs.GetInt("achivKillerLandingShips2stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerLandingShips2stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerLandingShips", 2); } } if (ubil >= 5) { if (PlayerPrefs.GetInt("achivKillerLandingShips1stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillerLandingShips1stLevel") == 0) { Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerLandingShips", 1); } }
        // The count is only saved below 500, so it stays at 499, and every later kill computes 500
        // again.
        if (ubil < 500) { PlayerPrefs.SetInt("countKillsLandingShips", ubil); PlayerPrefs.Save(); }
        // Total Count
        Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();

        // Десант, не успевший высадиться, тонет вместе с катером
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).tag == "btr")
            {
                transform.GetChild(i).GetComponent<BTRScript>().lives = 0;
            }
        }

        Camera.main.transform.GetComponent<DefenderController>().AddPoint(300);
        GetComponent<Animation>().Play("Death");
        Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);

        // Удаление миникатера
        if (radarModel != null)
        {
            // Later Updates take the sinking branch because lives is 0 or less, so no new marker
            // is created after this.
            Destroy(radarModel.gameObject);
        }
    }
}
