/*
 * Ages a projectile each frame, ends it when the lifetime for its indexGun runs out, and blows it
 * up on contact with objects tagged mine. Types 1, 2 and 4 are handed to RemovBullet on the
 * ZenikaScript, PushkaScript or AutoZenitkaScript found on mainCamera instead of being destroyed;
 * the other types destroy themselves. mainCamera must carry the matching component for those three
 * types, and livel is not read here.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {

    float timeLives;
    //обект снаряда
    //1--очердь
    //2--снаряд
    //3--ракета
    //4--зенитка
    //5--заряд
    //6--мина радар
    //7--мина горист
    //8--зажигат
    public int indexGun;
    public int livel;
    // для ракеты
    public bool run;
    public Transform mainCamera;
    public Transform prefExplosion;
    public Transform prefSoundBomb;
	
	// Update is called once per frame
	void Update () {
        // Types 3 and 8 age only while run is true, so they never expire until it is set; every
        // other type ages from its first frame.
        if ((indexGun == 3) || (indexGun == 8)){
            if (run)
            {
                timeLives += Time.deltaTime;
            }
        }
        else
        {
            timeLives += Time.deltaTime;
        }
        // Lifetimes in seconds: 10 for types 1, 4 and 6, 5 for types 5 and 8, and 3 for types 2, 3
        // and 7.
        if (indexGun == 1)
        {
            if (timeLives > 10)
            {
                // Reset so the count restarts from zero if the same object is used again after
                // RemovBullet.
                timeLives = 0;
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().isKinematic = false;
                mainCamera.GetComponent<ZenikaScript>().RemovBullet(transform);
            }
        }
        if (indexGun == 2)
        {
            if (timeLives > 3)
            {
                timeLives = 0;
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().isKinematic = false;
                mainCamera.GetComponent<PushkaScript>().RemovBullet(transform);
                // A type 2 bullet that runs out its 3 seconds is also reported through AddPromah.
                mainCamera.GetComponent<AchivmentsScript>().AddPromah();
            }
        }
        if (indexGun == 3)
        {
            if (timeLives > 3)
            {
                timeLives = 0;
                Destroy(gameObject);
            }
        }
        if (indexGun == 4)
        {
            if (timeLives > 10)
            {
                timeLives = 0;
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().isKinematic = false;
                mainCamera.GetComponent<AutoZenitkaScript>().RemovBullet(transform);
            }
        }
        if (indexGun == 5)
        {
            if (timeLives > 5)
            {
                timeLives = 0;
                Destroy(gameObject);
            }
        }
        if (indexGun == 6)
        {
            if (timeLives > 10)
            {
                timeLives = 0;
                Destroy(gameObject);
            }
        }

        if (indexGun == 7)
        {
            if (timeLives > 3)
            {
                timeLives = 0;
                Destroy(gameObject);
            }
        }
        if (indexGun == 8)
        {
            if (timeLives > 5)
            {
                timeLives = 0;
                Destroy(gameObject);
            }
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "mine")
        {
            Transform obj;
            obj = Instantiate(prefExplosion);
            // The explosion and sound appear at the mine's position, not the bullet's.
            obj.position = collision.transform.position;

            Transform obj1;
            obj1 = Instantiate(prefSoundBomb);
            obj1.position = collision.transform.position;
            // DefenderController's valueSound is divided by 100 to set the AudioSource volume, so
            // 75 gives 0.75.
            obj1.GetComponent<AudioSource>().volume = Camera.main.GetComponent<DefenderController>().valueSound / 100f;
            Destroy(gameObject);
        }
    }
}
