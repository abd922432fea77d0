/*
 * Destroys its own game object once it has existed longer than maxTime seconds.
 */
using UnityEngine;

public class ForeSecondLives : MonoBehaviour
{
    private float timeLives;
    public int maxTime;

    void Update()
    {
        timeLives += Time.deltaTime;

        if(timeLives > maxTime)
        {
            Destroy(gameObject);
        }
    }
}
