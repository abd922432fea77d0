/*
 * Plays a timed intro sequence chosen by NomerSceni. Each frame, Update adds the frame time to
 * dTime and rounds it to whole seconds. It acts only when that rounded second changes. When a
 * scene's open second arrives, a one-frame flag starts the black panel's "OpenScen" animation;
 * when its close second arrives, another flag starts "CloseScen". Scene 5 works differently: it
 * activates cube, then plays the logo's open and close animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoScript : MonoBehaviour
{
    /// <summary>
    /// Selects the timing branch in Update. Values 1 to 4 fade the black panel, 5 runs the
    /// cube-and-logo sequence, and any other value makes Update do nothing.
    /// </summary>
    public int NomerSceni;
    public Transform blackPanel;

    /// <summary>
    /// The last rounded second that Update acted on. It starts at 0, so no timing check runs until
    /// dTime rounds to 1.
    /// </summary>
    private int tekTime;
    /// <summary>
    /// Seconds elapsed since this component started updating, summed from Time.deltaTime.
    /// </summary>
    private float dTime;
    /// <summary>
    /// Request flags set inside the once-per-second block and consumed later in the same frame, so
    /// each animation starts exactly once.
    /// </summary>
    private bool pokazat;
    private bool close;

    private bool closeLogo;

    /// <summary>
    /// True between a scene's open second and its close second. This makes the close trigger fire
    /// only after the open trigger, and stops the open trigger from firing twice.
    /// </summary>
    private bool OpenScene;
    private bool OpenLogo;

    public GameObject cube;
    public GameObject logo;

    private void Start()
    {
        // For scenes 1 to 4, the panel is darkened at start so that "OpenScen" reveals the scene
        // from black. Scene 5 never animates the panel, so it is left untouched.
        if(NomerSceni<5)
        blackPanel.GetComponent<Image>().color = new Color(0, 0, 0, 100);
    }

	// Update is called once per frame
	void Update ()
    {
        dTime += Time.deltaTime;

        if (NomerSceni == 1)
        {
            // System.Math.Round rounds halves to even, so the value 4 is first produced once dTime
            // reaches 3.5. Each trigger uses an exact equality, so it fires only if that rounded
            // value is actually observed on some frame.
            if (tekTime != (int)System.Math.Round(dTime))
            {
                tekTime = (int)System.Math.Round(dTime);
                // Scene 1 example: the panel opens when the rounded time is 4 and closes at 11, so
                // it stays visible for about seven seconds.
                if (tekTime == 4 && !OpenScene)
                {
                    pokazat = true;
                    OpenScene = true;
                }
                if (tekTime == 11 && OpenScene)
                {
                    close = true;
                    OpenScene = false;
                }
                Debug.Log(tekTime);
            }

            if (pokazat)
            {
                pokazat = false;
                blackPanel.GetComponent<Animation>().Play("OpenScen");
            }

            if (close)
            {
                close = false;
                blackPanel.GetComponent<Animation>().Play("CloseScen");
            }
        }

        if (NomerSceni == 2)
        {
            if (tekTime != (int)System.Math.Round(dTime))
            {
                tekTime = (int)System.Math.Round(dTime);
                // Scene 2 opens at second 2 and closes at second 5.
                if (tekTime == 2 && !OpenScene)
                {
                    pokazat = true;
                    OpenScene = true;
                }
                if (tekTime == 5 && OpenScene)
                {
                    close = true;
                    OpenScene = false;
                }
                Debug.Log(tekTime);
            }

            if (pokazat)
            {
                pokazat = false;
                blackPanel.GetComponent<Animation>().Play("OpenScen");
            }

            if (close)
            {
                close = false;
                blackPanel.GetComponent<Animation>().Play("CloseScen");
            }
        }

        if (NomerSceni == 3)
        {
            if(tekTime != (int)System.Math.Round(dTime))
            {
                tekTime = (int)System.Math.Round(dTime);
                // Scene 3 opens at second 8 and closes at second 15.
                if(tekTime == 8 && !OpenScene)
                {
                    pokazat = true;
                    OpenScene = true;
                }
                if (tekTime == 15 && OpenScene)
                {
                    close = true;
                    OpenScene = false;
                }
                Debug.Log(tekTime);
            }

            if (pokazat)
            {
                pokazat = false;
                blackPanel.GetComponent<Animation>().Play("OpenScen");
            }

            if (close)
            {
                close = false;
                blackPanel.GetComponent<Animation>().Play("CloseScen");
            }
        }

        if (NomerSceni == 4)
        {
            if (tekTime != (int)System.Math.Round(dTime))
            {
                tekTime = (int)System.Math.Round(dTime);
                // Scene 4 opens at second 8, like scene 3, but closes earlier, at second 12.
                if (tekTime == 8 && !OpenScene)
                {
                    pokazat = true;
                    OpenScene = true;
                }
                if (tekTime == 12 && OpenScene)
                {
                    close = true;
                    OpenScene = false;
                }
                Debug.Log(tekTime);
            }

            if (pokazat)
            {
                pokazat = false;
                blackPanel.GetComponent<Animation>().Play("OpenScen");
            }

            if (close)
            {
                close = false;
                blackPanel.GetComponent<Animation>().Play("CloseScen");
            }
        }

        if (NomerSceni == 5)
        {
            if (tekTime != (int)System.Math.Round(dTime))
            {
                tekTime = (int)System.Math.Round(dTime);
                if (tekTime == 2 && !OpenScene)
                {
                    pokazat = true;
                    OpenScene = true;
                }
                // In scene 5, the close second also arms OpenLogo, which is what lets the
                // logo-close trigger at second 6 fire later.
                if (tekTime == 3 && OpenScene)
                {
                    close = true;
                    OpenScene = false;
                    OpenLogo = true;
                }
                if (tekTime == 6 && OpenLogo)
                {
                    closeLogo = true;
                    OpenLogo = false;
                }
                Debug.Log(tekTime);
            }

            if (pokazat)
            {
                pokazat = false;
                // In scene 5 the open step activates cube instead of animating the black panel.
                cube.SetActive(true); 
            }

            if (close)
            {
                close = false;
                logo.GetComponent<Animation>().Play("OpenLogo");
            }

            if (closeLogo)
            {
                closeLogo = false;
                logo.GetComponent<Animation>().Play("CloseLogo");
            }
        }
    }
}
