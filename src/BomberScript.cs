/*
 * Drives one enemy bomber that flies forward each frame, fires a spread of bullets while near the
 * main camera, and mirrors its position as a marker on a radar group. A trigger hit from a
 * myBullet object lowers lives by an amount set by the bullet's indexGun and livel; a kill updates
 * PlayerPrefs counters and AchivmentsScript, awards points through DefenderController, plays the
 * Death animation and lets the bomber fall. After death, Update waits 10 seconds before reporting
 * to DefenderController again and destroying the bomber. The dTime field serves as the firing
 * timer while alive and as the death countdown afterward.
 */
using UnityEngine;

public class BomberScript : MonoBehaviour
{
    /// <summary>
    /// Hit points: any value above zero counts as alive, while zero or below starts the death
    /// countdown in Update and makes OnTriggerEnter ignore further bullets. With 100, for example,
    /// ten level-1 hits from gun 1 or two from gun 2 bring it to zero.
    /// </summary>
    public int lives;
    public int speed;
    public Transform prefExplosion;
    public Transform prefBulletBomber;
    public Transform prefMini;
    /// <summary>
    /// Marker created under groupRadar on the first live frame and recreated whenever it is null;
    /// it is destroyed on death or when the bomber leaves range.
    /// </summary>
    Transform radarModel;
    public Transform groupRadar;
    /// <summary>
    /// Multiplier on speed in the final Translate; the default of 1 leaves speed unchanged.
    /// </summary>
    public int DoablSpeed = 1;
    /// <summary>
    /// Shared timer: while alive it counts toward the next shot, after death toward removal;
    /// OnTriggerEnter resets it to 0 at death so the countdown starts fresh.
    /// </summary>
    float dTime;

    // Update is called once per frame
    void Update()
    {
        if (lives > 0)
        {
            // Fires only within 165 units of the main camera; farther bombers still move and show
            // on the radar.
            if (Vector3.Distance(transform.position, Camera.main.transform.position) <= 165)
            {
                dTime += Time.deltaTime;
                // At most one bullet per 0.1 s, so about ten per second; a frame longer than 0.1 s
                // still fires once, because the timer is reset to 0 rather than reduced.
                if (dTime >= 0.1)
                {
                    // Spawning as a child with localPosition zeroed places the bullet at the
                    // bomber's origin, with the bomber's orientation applied to the prefab's own
                    // rotation; clearing parent then lets it fly on its own.
                    Transform obj = Instantiate(prefBulletBomber, transform);
                    obj.localPosition = Vector3.zero;
                    obj.parent = null;
                    // Sideways spread: sp times 50 gives a force between -75 and 75 along the
                    // bullet's right axis, so sp = 0.4 pushes it 20 to the right.
                    float sp = Random.Range(-1.5f, 1.5f);
                    obj.GetComponent<Rigidbody>().AddForce(obj.right * sp * 50);
                    dTime = 0;

                }
            }

            if (radarModel == null)
            {
                radarModel = Instantiate(prefMini, groupRadar);
                // Rotation comes from the bomber's yaw, sign flipped, around the radar's Z axis,
                // and is set only when the marker is created, so later turns are not shown.
                radarModel.localRotation = Quaternion.Euler(new Vector3(0,0, -transform.rotation.eulerAngles.y));
            }
            else
            {
                // World X and Z scaled by 1/7 become the marker's X and Y: a bomber at (700, y,
                // -350) shows at (100, -50, 0).
                radarModel.localPosition = new Vector3(transform.position.x / 7,  transform.position.z / 7, 0);               
            }
            // Beyond 1100 units the bomber and its marker are removed without scoring and without
            // calling CheckOutEnemies.
            if (Vector3.Distance(transform.position, Camera.main.transform.position) > 1100)
            {
                if (radarModel != null)
                {
                    Destroy( radarModel.gameObject);
                }
                Destroy(gameObject);
            }
        }
        else
        {
            dTime += Time.deltaTime;
            // Ten seconds after death, DefenderController is notified again and the wreck is
            // destroyed.
            if (dTime >= 10)
            {
                Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);
                Destroy(gameObject);
            }
        }
        // Runs in every state, so a dead bomber keeps flying forward while gravity pulls it down.
        transform.Translate(transform.forward * speed * Time.deltaTime * DoablSpeed, Space.World);
    }

    void OnTriggerEnter(Collider collision)
    {
        //коллизия снаряда
        if (collision.transform.tag == "myBullet" && lives > 0)
        {
            // Only myBullet hits on a live bomber get here, so a falling wreck absorbs shots
            // without losing lives or scoring again.
            Transform obj;
            //тип снаряда
            int indexGun = collision.transform.GetComponent<BulletScript>().indexGun;
            // Damage doubles at livel 2: guns 1 and 4 deal 20 instead of 10, and gun 2 deals 100
            // instead of 50. Any other indexGun deals nothing, but the bullet is still destroyed.
            int lvl = collision.transform.GetComponent<BulletScript>().livel;
            // калаш
            if (indexGun == 1)
            {
                if (lvl == 2)
                {
                    lives -= 20;
                }
                else
                {
                    lives -= 10;
                }
                if (lives <= 0)
                {
                    // Kill count read from PlayerPrefs plus this kill. Achievement levels 3, 2 and
                    // 1 are requested at 500, 50 and 5 kills, each only while both its achiv and
                    // Addachiv keys are still 0; at 50, levels 2 and 1 are both checked.
                    int point = PlayerPrefs.GetInt("countKillsBombers") + 1;
                    if (point >= 500)
                    {
                        if ((PlayerPrefs.GetInt("achivKillerBombers3stLevel") == 0) && (PlayerPrefs.GetInt("AddachivKillerBombers3stLevel") == 0))
                        {
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerBombers", 3);
                        }
                    }
                    if (point >= 50)
                        if ((PlayerPrefs.GetInt("achivKillerBombers2stLevel") == 0) && (PlayerPrefs.GetInt("AddachivKillerBombers2stLevel") == 0))
                        {
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerBombers", 2);
                        }
                    if (point >= 5)
                        if ((PlayerPrefs.GetInt("achivKillerBombers1stLevel") == 0) && (PlayerPrefs.GetInt("AddachivKillerBombers1stLevel") == 0))
                        {
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerBombers", 1);
                        }

                    // The count is written back only while below 500, so once it reaches 499 the
                    // stored value stays there.
                    if (point < 500)
                    {
                        PlayerPrefs.SetInt("countKillsBombers", point);
                        PlayerPrefs.Save();
                    }
                    Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
                }
                obj = Instantiate(prefExplosion);
                obj.position = collision.transform.position;
            }
            //пушка
            if (indexGun == 2)
            {
                if (lvl == 2)
                {
                    lives -= 100;
                }
                else
                {
                    lives -= 50;
                }
                if (lives <= 0)
                {
                    // Same counting as for gun 1, but a gun 2 kill also calls AddKillsRow, and
                    // every gun 2 hit calls AddHitsRow.
                    int point = PlayerPrefs.GetInt("countKillsBombers") + 1;
                    if (point >= 500)
                    {
                        if ((PlayerPrefs.GetInt("achivKillerBombers3stLevel") == 0) && (PlayerPrefs.GetInt("AddachivKillerBombers3stLevel") == 0))
                        {
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerBombers", 3);
                        }
                    }
                    if (point >= 50)
                        if ((PlayerPrefs.GetInt("achivKillerBombers2stLevel") == 0) && (PlayerPrefs.GetInt("AddachivKillerBombers2stLevel") == 0))
                        {
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerBombers", 2);
                        }
                    if (point >= 5)
                        if ((PlayerPrefs.GetInt("achivKillerBombers1stLevel") == 0) && (PlayerPrefs.GetInt("AddachivKillerBombers1stLevel") == 0))
                        {
                            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerBombers", 1);
                        }

                    if (point < 500)
                    {
                        PlayerPrefs.SetInt("countKillsBombers", point);
                        PlayerPrefs.Save();
                    }
                    Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
                    Camera.main.transform.GetComponent<AchivmentsScript>().AddKillsRow();
                }
                Camera.main.transform.GetComponent<AchivmentsScript>().AddHitsRow();
                obj = Instantiate(prefExplosion);
                obj.position = collision.transform.position;
            }
            //зенитка
            if (indexGun == 4)
            {
                // Gun 4 hits deal damage and explode but update no kill counters or achievements;
                // a kill by gun 4 still gets the death handling below.
                if (lvl == 2)
                {
                    lives -= 20;
                }
                else
                {
                    lives -= 10;
                }
                obj = Instantiate(prefExplosion);
                obj.position = collision.transform.position;
            }
            Destroy(collision.transform.gameObject);
            // Death handling for any gun: 1000 points, Death animation, gravity on, particle swap,
            // CheckOutEnemies and removal of the radar marker.
            if (lives <= 0)
            {
                dTime = 0;
                Camera.main.transform.GetComponent<DefenderController>().AddPoint(1000);
                GetComponent<Animation>().Play("Death");
                GetComponent<Rigidbody>().useGravity = true;
                transform.Find("bomber/Particle1").gameObject.SetActive(false);
                transform.Find("bomber/Particle2").gameObject.SetActive(true);
                Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);
                if (radarModel != null)
                {
                    Destroy(radarModel.gameObject);
                }
            }
            else
            {
                // A hit the bomber survives turns on Particle1; death turns it off and turns on
                // Particle2.
                transform.Find("bomber/Particle1").gameObject.SetActive(true);
            }
        }
    }
}
