/*
 * Fires a rocket at most every two seconds while fire is set and SetEndBullet has not been called.
 * It works like the cannon but without pooling: each shot plays the GlobalObject sound at the
 * DefenderController's volume, clones a new rocket at pointBullet, pushes it forward with force
 * 600, plays the smoke particles and takes one round from the DefenderController.
 */
using UnityEngine;

public class RPGScript : MonoBehaviour
{
    public GameObject GlobalObject;
    public bool fire;
    public Transform pointBullet;
    public Transform prefBulletRPG;

    private float intervalShooting;
    private float timePassed;
    private bool endBullet;

	// Use this for initialization
	void Start ()
    {
        intervalShooting = 2f;
        timePassed = intervalShooting;
    }

	// Update is called once per frame
	void Update ()
    {
        timePassed += Time.deltaTime; // перезарядка
        if (fire && !endBullet && timePassed >= intervalShooting)
        {
            timePassed = 0;
            Fire();
        }
    }

    private void Fire()
    {
        AudioSource aus = GlobalObject.GetComponent<AudioSource>();
        aus.volume = GetComponent<DefenderController>().valueSound / 100f;
        aus.Play();

        // ракета
        Transform newBullet = Instantiate(prefBulletRPG, pointBullet);
        newBullet.localPosition = Vector3.zero;
        newBullet.parent = null;
        newBullet.GetComponent<BulletScript>().mainCamera = transform;
        // Ship3Script only subtracts lives for indexGun 1 and 2, but it still destroys a rocket
        // marked 3 on contact.
        newBullet.GetComponent<BulletScript>().indexGun = 3;
        newBullet.GetComponent<BulletScript>().run = true;
        newBullet.GetComponent<Rigidbody>().AddForce(newBullet.forward * 600);

        // дым
        for (int i = 0; i < pointBullet.childCount; i++)
        {
            pointBullet.GetChild(i).GetComponent<ParticleSystem>().Play();
        }

        GetComponent<DefenderController>().RemovePatronsRPG(1);
    }

    public void SetEndBullet()
    {
        endBullet = true;
    }
}
