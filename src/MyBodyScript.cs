/*
 * Manages the player's body during a round. A trigger hit by a tagged projectile spawns effects,
 * calls RemovLives on the DefenderController attached to the main camera, and shows a hit panel.
 * GoodEndGame hides the HUD, saves score, round, money and maximum score, then moves to scene 1,
 * sometimes through an interstitial. BadEndGame shows GameOver and starts a 15-second countdown in
 * Update that ends in scene 0; AddHP spends a kit to stop the countdown and restore lives. Start
 * activates Play Games and sets the rank sprites from the stored score, and LiderBoard reports
 * scores, signing in first if needed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
//Достижения и рейтинг
using GooglePlayGames;

public class MyBodyScript : MonoBehaviour
{
    public Transform prefExplosion;
    public Transform canvas;
    public Transform prefPanelPopali;
    public Transform prefSoundBomb;
    public Transform prefPanelError;
    /// <summary>
    /// Countdown state. Update advances it only while openEndGame is true, and AddHP resets it to
    /// 0.
    /// </summary>
    private int tekTime;
    private float dTime;
    /// <summary>
    /// Set by BadEndGame and cleared by AddHP; it gates the whole of Update.
    /// </summary>
    private bool openEndGame;
    /// <summary>
    /// Must hold at least 25 sprites, ordered from the lowest rank at index 0 to the highest at
    /// index 24, because SeachSprite indexes up to 24.
    /// </summary>
    public List<Sprite> listPagon;
    public Image leftPagon;
    public Image rightPagon;

    //Лидерборды
    private const string liderbord = "YOUR_LEADERBOARD_ID_MAX_SCORE";
    /// <summary>
    /// The total-score board receives "summscore" and the other board receives "maxscore".
    /// </summary>
    private const string liderbordSumm = "YOUR_LEADERBOARD_ID_TOTAL_SCORE";

    /// <summary>
    /// Must be assigned. The end-of-game paths read its bannerLoaded field and call its ShowADS
    /// method.
    /// </summary>
    public MainAdsScript adsScript;

    //Достижения и рейтинг
    void Start()
    {
        // Activation must come before any Social call so that Social uses Play Games, which
        // LiderBoard depends on.
        PlayGamesPlatform.Activate();//Достижения и рейтинг

        AddPagon();
    }

    private void AddPagon()
    {
        // "score" is the score saved by GoodEndGame. Before the first win it reads 0, SeachSprite
        // returns null, and the current sprites are kept.
        int point = PlayerPrefs.GetInt("score");
        Sprite pagon = SeachSprite(point);
        if(pagon != null)
        {
            leftPagon.sprite = pagon;
            rightPagon.sprite = pagon;
        }
    }

    /// <summary>
    /// Thresholds are tested from highest to lowest, and the first match wins. Example: 700000
    /// fails every test down to 650000 and returns index 6. Any score below 10000 returns null.
    /// </summary>
    private Sprite SeachSprite(int point)
    {
        if(point >= 1500000000)
        {
            return listPagon[24];
        }
        else if (point >= 1300000000)
        {
            return listPagon[23];
        }
        else if (point >= 1100000000)
        {
            return listPagon[22];
        }
        else if (point >= 900000000)
        {
            return listPagon[21];
        }
        else if (point >= 600000000)
        {
            return listPagon[20];
        }
        else if (point >= 400000000)
        {
            return listPagon[19];
        }
        else if (point >= 250000000)
        {
            return listPagon[18];
        }
        else if (point >= 180000000)
        {
            return listPagon[17];
        }
        else if (point >= 120000000)
        {
            return listPagon[16];
        }
        else if (point >= 80000000)
        {
            return listPagon[15];
        }
        else if (point >= 50000000)
        {
            return listPagon[14];
        }
        else if (point >= 35000000)
        {
            return listPagon[13];
        }
        else if (point >= 23000000)
        {
            return listPagon[12];
        }
        else if (point >= 15000000)
        {
            return listPagon[11];
        }
        else if (point >= 10000000)
        {
            return listPagon[10];
        }
        else if (point >= 5000000)
        {
            return listPagon[9];
        }
        else if (point >= 2500000)
        {
            return listPagon[8];
        }
        else if (point >= 1300000)
        {
            return listPagon[7];
        }
        else if (point >= 650000)
        {
            return listPagon[6];
        }
        else if (point >= 320000)
        {
            return listPagon[5];
        }
        else if (point >= 160000)
        {
            return listPagon[4];
        }
        else if (point >= 80000)
        {
            return listPagon[3];
        }
        else if (point >= 40000)
        {
            return listPagon[2];
        }
        else if (point >= 20000)
        {
            return listPagon[1];
        }
        else if (point >= 10000)
        {
            return listPagon[0];
        }
        return null;
    }

	// Update is called once per frame
	void Update ()
    {
		if(openEndGame)
        {
            dTime += Time.deltaTime;
            if (tekTime != (int)Math.Round(dTime))
            {
                tekTime = (int)Math.Round(dTime);
                // Once 15 rounded seconds pass, the player leaves for scene 0. An interstitial is
                // shown first when one is loaded, IterationADS equals 3 and no_ADS is 0;
                // IterationADS is reset to 0 before that.
                if (tekTime >= 15)
                {
                    if(adsScript.bannerLoaded && PlayerPrefs.GetInt("IterationADS") == 3 && PlayerPrefs.GetInt("no_ADS") == 0)
                    {
                        PlayerPrefs.SetInt("IterationADS", 0);
                        PlayerPrefs.Save();
                        adsScript.ShowADS(0);
                    }
                    else
                    {
                        SceneManager.LoadScene(0);
                    }
                }
                else
                {
                    // Shows the seconds remaining. Example: tekTime 4 displays "11".
                    canvas.Find("GameOver/Button/time").GetComponent<Text>().text = (15 - tekTime).ToString();
                }
            }
        }
	}

    public void GoodEndGame(int roundMoney)
    {
        EndGame();
        DefenderController defender = Camera.main.transform.GetComponent<DefenderController>();
        // summscore grows by the difference between the new score and the stored one. Example:
        // stored 50000 and defender score 62000 add 12000, then "score" becomes 62000.
        PlayerPrefs.SetInt("summscore", PlayerPrefs.GetInt("summscore") + (defender.score - PlayerPrefs.GetInt("score")));
        PlayerPrefs.SetInt("score", defender.score);
        PlayerPrefs.SetInt("round", PlayerPrefs.GetInt("round") + 1);
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + roundMoney);
        // The first win sets maxscore unconditionally; after that it changes only when the new
        // score is higher.
        if (!PlayerPrefs.HasKey("maxscore"))
        {
            PlayerPrefs.SetInt("maxscore", defender.score);
        }
        else if (PlayerPrefs.GetInt("maxscore") < defender.score)//рекорд
        {
            PlayerPrefs.SetInt("maxscore", defender.score);
        }
        PlayerPrefs.Save();
        // The interstitial plays only when one is loaded, IterationADS equals 3 and no_ADS is 0. The counter is
        // reset to 0 and saved before ShowADS.
        if (adsScript.bannerLoaded && PlayerPrefs.GetInt("IterationADS") == 3 && PlayerPrefs.GetInt("no_ADS") == 0)
        {
            PlayerPrefs.SetInt("IterationADS", 0);
            PlayerPrefs.Save();
            adsScript.ShowADS(1);
        }
        else
        {
            SceneManager.LoadScene(1);
        }
    }

    public void BadEndGame()
    {
        EndGame();
        canvas.Find("GameOver").gameObject.SetActive(true);
        // The revive button is interactable only while at least one kit is stored. This is what
        // keeps AddHP from being reached with 0 kits through the button.
        if(PlayerPrefs.GetInt("kit") > 0)
        {
            canvas.Find("GameOver/Button").GetComponent<Button>().interactable = true;
        }
        else
        {
            canvas.Find("GameOver/Button").GetComponent<Button>().interactable = false;
        }
        openEndGame = true;
    }

    public void EndGame()
    {
        // Each of these paths must exist under canvas. Transform.Find returns null for a missing
        // path, and SetActive then throws.
        canvas.Find("SensitiveJoystick").gameObject.SetActive(false);
        canvas.Find("SensitivePanel").gameObject.SetActive(false);
        canvas.Find("Button").gameObject.SetActive(false);
        canvas.Find("Patrons").gameObject.SetActive(false);
        canvas.Find("ButtonZenitka").gameObject.SetActive(false);
        canvas.Find("ButtonPushka_contur").gameObject.SetActive(false);
        canvas.Find("ButtonRPG").gameObject.SetActive(false);
        canvas.Find("ButtonRacetnica").gameObject.SetActive(false);
        canvas.Find("lives").gameObject.SetActive(false);
        canvas.Find("RadarParent").gameObject.SetActive(false);
    }

    public void AddHP()
    {
        // Expects a kit to be available, and spends it with an immediate save. Resetting the timer
        // lets a later BadEndGame start counting from 15 again.
        PlayerPrefs.SetInt("kit", PlayerPrefs.GetInt("kit") - 1);
        PlayerPrefs.Save();
        openEndGame = false;
        tekTime = 0;
        dTime = 0;
        canvas.Find("GameOver").gameObject.SetActive(false);
        Camera.main.transform.GetComponent<DefenderController>().FullLives();
    }

    public void LiderBoard()
    {
        if (Social.localUser.authenticated)//если активен логин в Google Play
        {
            // Both scores are reported, but only the result of the maximum-score report decides
            // whether the leaderboard UI opens. The message language comes from "lang", where 0
            // selects Russian.
            Social.ReportScore(PlayerPrefs.GetInt("summscore"), liderbordSumm, success => { });
            Social.ReportScore(PlayerPrefs.GetInt("maxscore"), liderbord, (bool success) => {
                if (success)
                {
                    Social.ShowLeaderboardUI();//для показа лидеборда
                }
                else
                {
                    if (PlayerPrefs.GetInt("lang") == 0)
                        SendError("Не удалось подключиться к Google Play");
                    else
                        SendError("Failed to connect to Google Play");
                }
            });
        }
        else//не активен логин, необходимо его включить
        {
            // Signs in first and then runs the same two reports. A failed sign-in shows its own
            // message.
            Social.localUser.Authenticate((bool success) =>
            {
                //повторяется код выше
                if (success)
                {
                    Social.ReportScore(PlayerPrefs.GetInt("summscore"), liderbordSumm, success2 => { });
                    Social.ReportScore(PlayerPrefs.GetInt("maxscore"), liderbord, (bool success2) => {
                        if (success2)
                        {
                            Social.ShowLeaderboardUI();//для показа лидеборда
                        }
                        else
                        {
                            if (PlayerPrefs.GetInt("lang") == 0)
                                SendError("Не удалось подключиться к Google Play");
                            else
                                SendError("Failed to connect to Google Play");
                        }
                    });
                }
                else
                {
                    if (PlayerPrefs.GetInt("lang") == 0)
                        SendError("Авторизация в Google Play не выполнена");
                    else
                        SendError("Authorization in Google Play is not executed");
                }
            });
        }
    }

    public void SendError(string textMasage)
    {
        // The panel is placed under the object named "Canvas", found by name, not under the canvas
        // field. Its "Text" child receives the message before the "PanelError" animation plays.
        Transform prefError = Instantiate(prefPanelError, GameObject.Find("Canvas").transform);
        prefError.Find("Text").GetComponent<Text>().text = textMasage;
        prefError.GetComponent<Animation>().Play("PanelError");
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.tag == "shipBullet")//корабль
        {
            Transform prefEx = Instantiate(prefExplosion);
            prefEx.position = collision.transform.position;

            Transform prefSound = Instantiate(prefSoundBomb);
            prefSound.position = collision.transform.position;
            // The sound volume is the DefenderController's valueSound divided by 100.
            prefSound.GetComponent<AudioSource>().volume = Camera.main.transform.GetComponent<DefenderController>().valueSound / 100f; //громкость звука

            // Damage depends on the projectile: shipBullet removes 5 lives, airBullet 10 and
            // btrBullet 1.
            Camera.main.transform.GetComponent<DefenderController>().RemovLives(5);
            Destroy(collision.transform.gameObject);

            // Each hit panel is created inside the "GroupPopali" child, so all hit panels share
            // that parent.
            Transform pan = Instantiate(prefPanelPopali, canvas.Find("GroupPopali"));
            pan.GetComponent<Animation>().Play("Popali");
        }
        else if (collision.transform.tag == "airBullet")//самолет
        {
            Transform prefEx = Instantiate(prefExplosion);
            prefEx.position = collision.transform.position;

            Transform prefSound = Instantiate(prefSoundBomb);
            prefSound.position = collision.transform.position;
            prefSound.GetComponent<AudioSource>().volume = Camera.main.transform.GetComponent<DefenderController>().valueSound / 100f; //громкость звука

            Camera.main.transform.GetComponent<DefenderController>().RemovLives(10);
            Destroy(collision.transform.gameObject);

            Transform pan = Instantiate(prefPanelPopali, canvas.Find("GroupPopali"));
            pan.GetComponent<Animation>().Play("Popali");
        }
        else if (collision.transform.tag == "btrBullet")//ракета
        {
            Transform prefEx = Instantiate(prefExplosion);
            prefEx.position = collision.transform.position;

            // The btrBullet branch spawns no sound, only the explosion, damage and hit panel.
            Camera.main.transform.GetComponent<DefenderController>().RemovLives(1);
            Destroy(collision.transform.gameObject);

            Transform pan = Instantiate(prefPanelPopali, canvas.Find("GroupPopali"));
            pan.GetComponent<Animation>().Play("Popali");
        }
    }
}
