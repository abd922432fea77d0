/*
 * Fires the cannon at most once per second while fire is set and SetEndBullet has not been called.
 * Each shot plays the barrel's Fire animation and the GlobalObject sound at the
 * DefenderController's volume, launches a shell from pointBullet, plays the muzzle particles and
 * takes one round from the DefenderController. Shells are pooled: fired ones are kept in
 * listBulletOffFire, RemovBullet deactivates one and moves it to listBulletFire, and Fire reuses a
 * pooled shell before it clones the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushkaScript : MonoBehaviour
{
    public GameObject GlobalObject;
    public bool fire;
    public Transform stvol;
    public Transform pointBullet;
    public Transform prefBulletPushki;
    public int livelBullet;
    public bool vibroFire;

    private float intervalShooting;
    private float timePassed;
    private bool endBullet;
    private List<Transform> listBulletFire;
    private List<Transform> listBulletOffFire;
    private Quaternion obrazec;

	// Use this for initialization
	void Start ()
    {
        intervalShooting = 1f;
        // Starting at the full interval lets the first shot go off on the first Update that has
        // fire set.
        timePassed = intervalShooting;
        listBulletFire = new List<Transform>();
        listBulletOffFire = new List<Transform>();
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
        Animation anim = stvol.GetComponent<Animation>();
        anim.Play("Fire");

        AudioSource aus = GlobalObject.GetComponent<AudioSource>();
        aus.volume = GetComponent<DefenderController>().valueSound / 100f;
        aus.Play();

        if (vibroFire)
        {
            Handheld.Vibrate();
        }

        Transform newBullet;

        if (listBulletFire.Count > 0) // есть свободный снаряд
        {
            newBullet = listBulletFire[0];
            newBullet.gameObject.SetActive(true);
            listBulletFire.Remove(listBulletFire[0]);
            newBullet.SetParent(pointBullet);
            newBullet.localPosition = Vector3.zero;
            // obrazec is the local rotation the first cloned shell had under pointBullet, so a
            // reused shell leaves in that same direction.
            newBullet.localRotation = obrazec;
            newBullet.parent = null;
            newBullet.GetComponent<Rigidbody>().isKinematic = true;
            newBullet.GetComponent<Rigidbody>().isKinematic = false;
            newBullet.GetComponent<Rigidbody>().AddForce(newBullet.forward * 800);
            listBulletOffFire.Add(newBullet);
        }
        else // нет - клонируем
        {
            newBullet = Instantiate(prefBulletPushki, pointBullet);
            newBullet.localPosition = Vector3.zero;
            obrazec = newBullet.localRotation;
            // Unparenting after placement keeps the shell's world position and lets it fly free of
            // the gun.
            newBullet.parent = null;
            newBullet.GetComponent<Rigidbody>().AddForce(newBullet.forward * 800);
            newBullet.GetComponent<BulletScript>().mainCamera = transform;
            // indexGun 2 marks a cannon shell: Ship3Script takes 50 lives for it, or 100 at livel
            // 2. The livel is only set on cloning, so a reused shell keeps the livelBullet it had
            // when it was first cloned.
            newBullet.GetComponent<BulletScript>().indexGun = 2;
            newBullet.GetComponent<BulletScript>().livel = livelBullet;
            listBulletOffFire.Add(newBullet);
        }

        // дым из ствола
        for (int i = 0; i < pointBullet.childCount; i++)
        {
            pointBullet.GetChild(i).GetComponent<ParticleSystem>().Play();
        }

        GetComponent<DefenderController>().RemovePatronsPushka(1);
    }

    public void SetEndBullet()
    {
        endBullet = true;
    }

    /// <summary>
    /// Only a shell listed in listBulletOffFire goes back to the pool. The break right after Remove
    /// stops the foreach before it can step over the changed list.
    /// </summary>
    public void RemovBullet(Transform bullet)
    {
        foreach(Transform tr in listBulletOffFire)
        {
            if(tr == bullet)
            {
                bullet.gameObject.SetActive(false);
                listBulletOffFire.Remove(tr);
                listBulletFire.Add(bullet);
                break;
            }
        }
    }
}
