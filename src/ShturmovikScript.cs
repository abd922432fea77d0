/*
 * Flies an enemy aircraft through a three-stage attack run toward the main camera, and handles its
 * damage and death. Each frame, Update checks the distance to the camera against the current stage
 * flag, waits 0.2 seconds, then turns the aircraft, sets its speed and moves to the next flag
 * (step1, then step2, then step3). OnTriggerEnter takes lives from bullet hits and updates kill
 * counts kept in PlayerPrefs. At zero lives it starts a falling death, and Update destroys the
 * object 10 seconds later. A minimap marker under groupRadar follows the aircraft at one seventh
 * scale.
 */
using UnityEngine;

public class ShturmovikScript : MonoBehaviour {
  public int lives;
  public int speed;

  /// <summary>
  /// Multiplies the forward movement applied at the end of Update.
  /// </summary>
  public int DoablSpeed = 1;
	// Use this for initialization
	void Start () {
    // Arms the first stage; none of the stages can fire until this is set.
    step1 = true;
	}

  public Transform prefExplosion;
  public Transform prefBulletBomber;
  public Transform prefMini;
  Transform radarModel;
  public Transform  groupRadar;

  bool step1;
  bool step2;
  bool step3;
  /// <summary>
  /// Shared timer: each stage adds to it while its condition holds and resets it on firing, and
  /// after death it counts the 10 seconds before removal.
  /// </summary>
  float dTime;
  // Update is called once per frame
  void Update () {
    if (lives > 0)
    {
      // Stage 1 triggers within 250 units of the camera.
      if (Vector3.Distance(transform.position, Camera.main.transform.position) <= 250 && step1)
      {
        dTime = dTime + Time.deltaTime;
        if (dTime >= 0.2)
        {
          Quaternion targetRotation = Quaternion.LookRotation(Camera.main.transform.position - transform.position);
          // Quaternion.Lerp clamps t to 1, so a value of 50 snaps straight to the target rotation;
          // the Rotate then pitches the nose by 5 degrees around the local x axis.
          transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 50f);
          speed = 50;
          step1 = false;
          step2 = true;
          transform.Rotate(new Vector3(-5, 0, 0));
          dTime = 0;
        }
      }
      // Stage 2 triggers within 40 units: it aims the bomb at the camera, turns on its physics and
      // throws it forward with a force of 300.
      if (Vector3.Distance(transform.position, Camera.main.transform.position) <= 40 && step2)
      {
        dTime = dTime + Time.deltaTime;
        if (dTime >= 0.2)
        {
          Quaternion targetRotation = Quaternion.LookRotation(Camera.main.transform.position - prefBulletBomber.position);
          prefBulletBomber.rotation = Quaternion.Lerp(prefBulletBomber.rotation, targetRotation, 50f);
          prefBulletBomber.gameObject.GetComponent<Rigidbody>().isKinematic = false;
          // Unparenting stops the bomb from following the aircraft once it is released.
          prefBulletBomber.parent = null;
          prefBulletBomber.Rotate(new Vector3(-8, 0, 0));
          prefBulletBomber.gameObject.GetComponent<Rigidbody>().AddForce(prefBulletBomber.forward * 300);
          transform.Rotate(new Vector3(-60, 0, 0));
          speed = 30;
          step2 = false;
          step3 = true;
          dTime = 0;
        }
      }
      // Stage 3 triggers once the aircraft is back out to 100 units or more, and it levels out
      // part of the 60-degree climb.
      if (Vector3.Distance(transform.position, Camera.main.transform.position) >= 100 && step3)
      {
        dTime = dTime + Time.deltaTime;
        if (dTime >= 0.2)
        {
          transform.Rotate(new Vector3(38, 0, 0));
          speed = 25;
          step3 = false;
          dTime = 0;
        }
      }

      // The !step1 check means only an aircraft that has started its run is removed here, after it
      // leaves it with DefenderController.
      if (Vector3.Distance(transform.position, Camera.main.transform.position) > 600 && !step1)
      {
        Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);

        if (radarModel != null)
          Destroy(radarModel.gameObject);
        Destroy(gameObject);
      }

      // Marker position is world x and z divided by 7; for example, (140, y, -70) gives local (20,
      // -10, 0). The negated yaw turns the marker to show the aircraft's heading.
      if (radarModel == null)
      {
        radarModel = Instantiate(prefMini, groupRadar);
      }
      else
      {
        radarModel.localPosition = new Vector3(transform.position.x / 7f, transform.position.z / 7f, 0);
        radarModel.localRotation = Quaternion.Euler(new Vector3(0, 0, -transform.rotation.eulerAngles.y));
      }
    }
    else
    {
      // Dead branch: OnTriggerEnter has reset dTime to 0, so this removes the wreck 10 seconds
      // after the killing hit.
      dTime = dTime + Time.deltaTime;
      if (dTime>=10.0f)
      Destroy(gameObject);
    }

    // Runs alive or dead, so the wreck keeps its last speed while gravity pulls it down.
    transform.Translate(transform.forward * speed * Time.deltaTime* DoablSpeed, Space.World);
  }



  /// <summary>
  /// Only "myBullet" hits on a living aircraft count. indexGun sets the damage: 1 and 4 deal 10, or
  /// 20 when livel is 2, and 2 deals 50, or 100 when livel is 2.
  /// </summary>
  void OnTriggerEnter(Collider collision)
  {
    if (collision.transform.tag == "myBullet" && lives > 0)
    {
      var index = collision.transform.GetComponent<BulletScript>().indexGun;
      var livel= collision.transform.GetComponent<BulletScript>().livel;
      if (index == 1)
      {
        if (livel == 2)
          lives -= 20;
        else
          lives -= 10;
        if (lives <= 0)
        {
          // Achievement levels unlock at 5, 50 and 500 kills unless either stored flag is already
          // set. The count is saved only below 500, so the stored value tops out at 499 and every
          // later kill computes 500 again.
          var totalKilling = PlayerPrefs.GetInt("countKillsStormTroopers") + 1;
          if (totalKilling >= 500 && PlayerPrefs.GetInt("achivKillerStormTroopers3stLevel") == 0 && (PlayerPrefs.GetInt("AddachivKillerStormTroopers3stLevel") == 0))
          {
            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerStormTroopers", 3);
          }
          if (totalKilling >= 50 && PlayerPrefs.GetInt("achivKillerStormTroopers2stLevel") == 0 && (PlayerPrefs.GetInt("AddachivKillerStormTroopers2stLevel") == 0))
          {
            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerStormTroopers", 2);
          }
          if (totalKilling >= 5 && PlayerPrefs.GetInt("achivKillerStormTroopers1stLevel") == 0 && (PlayerPrefs.GetInt("AddachivKillerStormTroopers1stLevel") == 0))
          {
            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerStormTroopers", 1);
          }
          if (totalKilling < 500)
          {
            PlayerPrefs.SetInt("countKillsStormTroopers", totalKilling);
            PlayerPrefs.Save();
          }

          // A kill from index 1 adds only to the total; index 2 also adds to the kill and hit
          // rows.
          Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
        }
        //explosion
        Transform explosion = Instantiate(prefExplosion);
        explosion.position = collision.transform.position;
      }
      if (index == 2)
      {
        if (livel == 2)
          lives -= 100;
        else
          lives -= 50;
        if (lives <= 0)
        {
          var totalKilling = PlayerPrefs.GetInt("countKillsStormTroopers") + 1;
          if (totalKilling >= 500 && PlayerPrefs.GetInt("achivKillerStormTroopers3stLevel") == 0 && (PlayerPrefs.GetInt("AddachivKillerStormTroopers3stLevel") == 0))
          {
            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerStormTroopers", 3);
          }
          if (totalKilling >= 50 && PlayerPrefs.GetInt("achivKillerStormTroopers2stLevel") == 0 && (PlayerPrefs.GetInt("AddachivKillerStormTroopers2stLevel") == 0))
          {
            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerStormTroopers", 2);
          }
          if (totalKilling >= 5 && PlayerPrefs.GetInt("achivKillerStormTroopers1stLevel") == 0 && (PlayerPrefs.GetInt("AddachivKillerStormTroopers1stLevel") == 0))
          {
            Camera.main.transform.GetComponent<AchivmentsScript>().AddAchive("achivKillerStormTroopers", 1);
          }
          if (totalKilling < 500)
          {
            PlayerPrefs.SetInt("countKillsStormTroopers", totalKilling);
            PlayerPrefs.Save();
          }

          Camera.main.transform.GetComponent<AchivmentsScript>().AddTotalKilling();
          Camera.main.transform.GetComponent<AchivmentsScript>().AddKillsRow();
          Camera.main.transform.GetComponent<AchivmentsScript>().AddHitsRow();
        }
        else
        {
          Camera.main.transform.GetComponent<AchivmentsScript>().AddHitsRow();
        }
        //explosion
        Transform explosion = Instantiate(prefExplosion);
        explosion.position = collision.transform.position;
      }
      // Index 4 deals damage but does no kill or achievement bookkeeping.
      if (index == 4)
      {
        if (livel == 2)
          lives -= 20;
        else
          lives -= 10;
        //explosion
        Transform explosion = Instantiate(prefExplosion);
        explosion.position = collision.transform.position;
      }

      // The bullet is destroyed on any counted hit, even one with an index the branches above do
      // not handle.
      Destroy(collision.transform.gameObject);

      // Reached once per aircraft, because the check above needs lives > 0. It starts the
      // 10-second countdown, gives 500 points, plays the fall and removes the aircraft from
      // DefenderController and the radar.
      if (lives <= 0)
      {
        dTime = 0;
        Camera.main.transform.GetComponent<DefenderController>().AddPoint(500);

        GetComponent<Animation>().Play("Death");
        GetComponent<Rigidbody>().useGravity = true;
        transform.Find("shturm/Particle1").gameObject.SetActive(false);
        transform.Find("shturm/Particle2").gameObject.SetActive(true);

        Camera.main.transform.GetComponent<DefenderController>().CheckOutEnemies(gameObject);
        if (radarModel != null)
          Destroy(radarModel.gameObject);
      }
      else
      {
        // A hit the aircraft survives switches on the Particle1 effect.
        transform.Find("shturm/Particle1").gameObject.SetActive(true);
      }
    }
  }
}
