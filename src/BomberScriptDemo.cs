/*
 * Runs a simpler bomber that measures distance to the cel transform rather than the camera. It
 * fires at the same 0.1 s rate within 165 units, removes itself beyond 1100 units, and after dying
 * falls under gravity and is destroyed 10 seconds later. Hits from myBullet objects take fixed
 * damage by indexGun, with no livel scaling, radar marker, points or achievements; dTime serves as
 * both the firing interval and the death countdown.
 */
using UnityEngine;

public class BomberScriptDemo : MonoBehaviour
{
    public int lives;
    public int speed;
    public Transform prefExplosion;
    public Transform prefBulletBomber;
    public Transform cel;
    float dTime;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (lives > 0)
        {
            // cel must be assigned, because both range checks read its position every frame.
            if (Vector3.Distance(transform.position, cel.position) <= 165)
            {
               
                dTime += Time.deltaTime;
                if (dTime >= 0.1)
                {
                    Transform obj = Instantiate(prefBulletBomber, transform);
                    obj.localPosition = Vector3.zero;
                    obj.parent = null;
                    float sp = Random.Range(-1.5f, 1.5f);
                    obj.GetComponent<Rigidbody>().AddForce(obj.right * sp * 50);
                    dTime = 0;

                }
            }
            if (Vector3.Distance(transform.position, cel.position) > 1100)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            dTime += Time.deltaTime;
            // Ten seconds after the hit that killed it, the bomber is destroyed without notifying
            // anything.
            if (dTime >= 10)
            {
                Destroy(gameObject);
            }
        }
        // No speed multiplier here; movement goes on after death just as in the live state.
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }

    void OnTriggerEnter(Collider collision)
    {
        //коллизия снаряда
        if (collision.transform.tag == "myBullet" && lives > 0)
        {
            Transform obj;
            //тип снаряда
            int indexGun = collision.transform.GetComponent<BulletScript>().indexGun;
            // калаш
            if (indexGun == 1)
            {
                lives -= 10;
                obj = Instantiate(prefExplosion);
                obj.position = collision.transform.position;
            }
            //пушка
            if (indexGun == 2)
            {
                lives -= 50;
                obj = Instantiate(prefExplosion);
                obj.position = collision.transform.position;
            }
            //зенитка
            if (indexGun == 4)
            {
                lives -= 10;
                obj = Instantiate(prefExplosion);
                obj.position = collision.transform.position;
            }
            // The bullet is destroyed for any indexGun, including values that deal no damage.
            Destroy(collision.transform.gameObject);
            if (lives <= 0)
            {
                dTime = 0;
                GetComponent<Animation>().Play("Death");
                GetComponent<Rigidbody>().useGravity = true;
                // The path is looked up in two steps, so renaming the bomber or Particle children
                // breaks both the death and hit effects.
                transform.Find("bomber").Find("Particle1").gameObject.SetActive(false);
                transform.Find("bomber").Find("Particle2").gameObject.SetActive(true);

            }
            else
            {
                transform.Find("bomber").Find("Particle1").gameObject.SetActive(true);
            }
        }
    }
}
