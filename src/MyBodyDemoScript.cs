/*
 * Handles the body's triggers in the demo scene. Objects tagged shipBullet, airBullet or btrBullet
 * produce an explosion at their position and are then destroyed. The first two tags also spawn a
 * bomb sound at full volume. Unlike MyBodyScript, no lives are removed and no hit panel is shown,
 * and any other tag is ignored.
 */
using UnityEngine;

public class MyBodyDemoScript : MonoBehaviour
{
    public Transform prefExplosion;
    public Transform canvas;
    public Transform prefSoundBomb;

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.tag == "shipBullet")//корабль
        {
            Transform prefEx = Instantiate(prefExplosion);
            prefEx.position = collision.transform.position;

            Transform prefSound = Instantiate(prefSoundBomb);
            prefSound.position = collision.transform.position;
            prefSound.GetComponent<AudioSource>().volume = 1;

            Destroy(collision.transform.gameObject);
        }
        else if (collision.transform.tag == "airBullet")//самолет
        {
            Transform prefEx = Instantiate(prefExplosion);
            prefEx.position = collision.transform.position;

            Transform prefSound = Instantiate(prefSoundBomb);
            prefSound.position = collision.transform.position;
            prefSound.GetComponent<AudioSource>().volume = 1;

            Destroy(collision.transform.gameObject);
        }
        else if (collision.transform.tag == "btrBullet")//ракета
        {
            // The btrBullet branch spawns only the explosion, with no sound.
            Transform prefEx = Instantiate(prefExplosion);
            prefEx.position = collision.transform.position;
            Destroy(collision.transform.gameObject);
        }
    }
}
