/*
 * Keeps game counters in PlayerPrefs and unlocks tiered achievements through the Social API, with
 * Google Play Games activated as the platform at startup. Each achievement has two integer flags
 * keyed by its prefs name. The bare key is set to 1 once a report succeeds, and the same key
 * prefixed with "Add" is set to 1 while the achievement still waits to be sent. AddTotalKilling,
 * AddHitsRow and AddKillsRow bump counters and call AddAchive when a threshold is met; AddAchive
 * maps a category and level to an ID and either reports it through SendAchive or queues it when no
 * user is signed in. ReloadAchve resends every queued flag once a user is authenticated, and
 * SendError shows a message panel on the UI.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.UI;


public class AchivmentsScript : MonoBehaviour {

    /// <summary>
    /// Prefab cloned by SendError. It must have a child named "Text" carrying a UI Text component
    /// and an Animation component holding a clip named "PanelError".
    /// </summary>
    public Transform prefPanelError;

    /// <summary>
    /// Achievement IDs handed to Social.ReportProgress. The prefs keys used across the class are
    /// spelled the same as these constant names (for example "achivKillerBombers1stLevel"), but
    /// they are separate string literals, so renaming a constant does not rename its stored flags.
    /// </summary>
    private const string achivKillerBombers1stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_BOMBERS_1";
    private const string achivKillerBombers2stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_BOMBERS_2";
    private const string achivKillerBombers3stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_BOMBERS_3";

    private const string achivKillerStormTroopers1stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_STORM_TROOPERS_1";
    private const string achivKillerStormTroopers2stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_STORM_TROOPERS_2";
    private const string achivKillerStormTroopers3stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_STORM_TROOPERS_3";

    private const string achivKillerCruisers1stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_CRUISERS_1";
    private const string achivKillerCruisers2stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_CRUISERS_2";
    private const string achivKillerCruisers3stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_CRUISERS_3";

    private const string achivKillerSupportShips1stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_SUPPORT_SHIPS_1";
    private const string achivKillerSupportShips2stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_SUPPORT_SHIPS_2";
    private const string achivKillerSupportShips3stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_SUPPORT_SHIPS_3";

    private const string achivKillerLandingShips1stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_LANDING_SHIPS_1";
    private const string achivKillerLandingShips2stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_LANDING_SHIPS_2";
    private const string achivKillerLandingShips3stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_LANDING_SHIPS_3";

    private const string achivKillerBTR1stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_BTR_1";
    private const string achivKillerBTR2stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_BTR_2";
    private const string achivKillerBTR3stLevel = "YOUR_ACHIEVEMENT_ID_KILLER_BTR_3";

    /// <summary>
    /// Eight total-kill tiers, matched by AddTotalKilling to counts of 5, 10, 25, 50, 70, 100, 150
    /// and 500.
    /// </summary>
    private const string achivTotalKilling1stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_1";
    private const string achivTotalKilling2stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_2";
    private const string achivTotalKilling3stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_3";
    private const string achivTotalKilling4stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_4";
    private const string achivTotalKilling5stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_5";
    private const string achivTotalKilling6stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_6";
    private const string achivTotalKilling7stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_7";
    private const string achivTotalKilling8stLevel = "YOUR_ACHIEVEMENT_ID_TOTAL_KILLING_8";

    /// <summary>
    /// Eight hits-in-a-row tiers, matched by AddHitsRow to the same thresholds as the total-kill
    /// tiers.
    /// </summary>
    private const string achivHitsRow1stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_1";
    private const string achivHitsRow2stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_2";
    private const string achivHitsRow3stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_3";
    private const string achivHitsRow4stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_4";
    private const string achivHitsRow5stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_5";
    private const string achivHitsRow6stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_6";
    private const string achivHitsRow7stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_7";
    private const string achivHitsRow8stLevel = "YOUR_ACHIEVEMENT_ID_HITS_ROW_8";

    /// <summary>
    /// Eight kills-in-a-row tiers, matched by AddKillsRow to the same thresholds.
    /// </summary>
    private const string achivKillsRow1stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_1";
    private const string achivKillsRow2stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_2";
    private const string achivKillsRow3stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_3";
    private const string achivKillsRow4stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_4";
    private const string achivKillsRow5stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_5";
    private const string achivKillsRow6stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_6";
    private const string achivKillsRow7stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_7";
    private const string achivKillsRow8stLevel = "YOUR_ACHIEVEMENT_ID_KILLS_ROW_8";

    // Use this for initialization
    void Start () {

        // Makes Play Games the active Social platform, so every Social call in this class goes
        // through it; it must run before ReloadAchve.
        PlayGamesPlatform.Activate();
        // ReloadAchve returns at once if no user is authenticated yet, and nothing in Start signs
        // a user in.
        ReloadAchve();

    }

    //add Achive in Prefs
    public void AddAchive(string nameAchive, int livel)
    {
        // achivId stays empty when livel falls outside the category's range (1-3 for the ship and
        // BTR categories, 1-8 for the others), yet namePrefs is still built. For example,
        // ("achivKillerBombers", 4) yields the key "achivKillerBombers4stLevel".
        string achivId = string.Empty;
        string namePrefs = string.Empty;

        if (nameAchive == "achivKillerBombers")
        {
            // The key is always name + level + "stLevel", whatever the level. For example, level 2
            // gives "achivKillerBombers2stLevel", which matches the literals ReloadAchve reads and
            // passes back.
            namePrefs = nameAchive + livel.ToString() + "stLevel";
            if (livel == 1)
            {
                achivId = achivKillerBombers1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillerBombers2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillerBombers3stLevel;
            }
        }

        if (nameAchive == "achivKillerStormTroopers")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";
            if (livel == 1)
            {
                achivId = achivKillerStormTroopers1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillerStormTroopers2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillerStormTroopers3stLevel;
            }
        }

        if (nameAchive == "achivKillerCruisers")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";
            if (livel == 1)
            {
                achivId = achivKillerCruisers1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillerCruisers2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillerCruisers3stLevel;
            }
        }

        if (nameAchive == "achivKillerSupportShips")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";
            if (livel == 1)
            {
                achivId = achivKillerSupportShips1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillerSupportShips2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillerSupportShips3stLevel;
            }
        }

        if (nameAchive == "achivKillerLandingShips")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";
            if (livel == 1)
            {
                achivId = achivKillerLandingShips1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillerLandingShips2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillerLandingShips3stLevel;
            }
        }

        if (nameAchive == "achivKillerBTR")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";
            if (livel == 1)
            {
                achivId = achivKillerBTR1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillerBTR2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillerBTR3stLevel;
            }
        }


        // The total-kill, hits-row and kills-row categories accept levels 1 to 8, unlike the
        // three-level ship categories above.
        if (nameAchive == "achivTotalKilling")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";

            if (livel == 1)
            {
                achivId = achivTotalKilling1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivTotalKilling2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivTotalKilling3stLevel;
            }
            if (livel == 4)
            {
                achivId = achivTotalKilling4stLevel;
            }
            if (livel == 5)
            {
                achivId = achivTotalKilling5stLevel;
            }
            if (livel == 6)
            {
                achivId = achivTotalKilling6stLevel;
            }
            if (livel == 7)
            {
                achivId = achivTotalKilling7stLevel;
            }
            if (livel == 8)
            {
                achivId = achivTotalKilling8stLevel;
            }

        }

        if (nameAchive == "achivHitsRow")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";

            if (livel == 1)
            {
                achivId = achivHitsRow1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivHitsRow2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivHitsRow3stLevel;
            }
            if (livel == 4)
            {
                achivId = achivHitsRow4stLevel;
            }
            if (livel == 5)
            {
                achivId = achivHitsRow5stLevel;
            }
            if (livel == 6)
            {
                achivId = achivHitsRow6stLevel;
            }
            if (livel == 7)
            {
                achivId = achivHitsRow7stLevel;
            }
            if (livel == 8)
            {
                achivId = achivHitsRow8stLevel;
            }

        }

        if (nameAchive == "achivKillsRow")
        {
            namePrefs = nameAchive + livel.ToString() + "stLevel";

            if (livel == 1)
            {
                achivId = achivKillsRow1stLevel;
            }
            if (livel == 2)
            {
                achivId = achivKillsRow2stLevel;
            }
            if (livel == 3)
            {
                achivId = achivKillsRow3stLevel;
            }
            if (livel == 4)
            {
                achivId = achivKillsRow4stLevel;
            }
            if (livel == 5)
            {
                achivId = achivKillsRow5stLevel;
            }
            if (livel == 6)
            {
                achivId = achivKillsRow6stLevel;
            }
            if (livel == 7)
            {
                achivId = achivKillsRow7stLevel;
            }
            if (livel == 8)
            {
                achivId = achivKillsRow8stLevel;
            }

        }


        //check prefs
        if (PlayerPrefs.GetInt(namePrefs) == 1 || PlayerPrefs.GetInt("Add" + namePrefs) == 1)
        {
            // Already reported (bare key is 1) or already queued ("Add" key is 1). Returning here
            // keeps repeat calls from resending or re-queuing.
            return;
        }

        //send achive
        if (Social.localUser.authenticated == true)
        {
            // The try covers only the synchronous ReportProgress call. The platform's success or
            // failure arrives later in SendAchive's callback, not as an exception here.
            try
            {
                SendAchive(achivId, namePrefs);
            }
            catch (Exception exept)
            {
                // When the call throws, neither flag is set, so a later AddAchive call for the
                // same achievement tries again.
                SendError(exept.Message);
            }

        }
        else
        {
            // Signed out: the achievement is queued under its "Add" key, and Save writes it to
            // disk so the queue survives a restart until ReloadAchve sends it.
            PlayerPrefs.SetInt("Add" + namePrefs, 1);
            PlayerPrefs.Save();
        }

    }

    //reload achive and send them
    public void ReloadAchve()
    {
        // Signed out: nothing is sent or changed, and the queued flags stay as they are for a
        // later call.
        if (Social.localUser.authenticated == false)
        {
            return;
        }

        // Each queued key is checked on its own, so one pass sends every pending achievement. Only
        // the "Add" flag is read. The second argument must be the key without its "Add" prefix so
        // that SendAchive updates the matching pair of flags.
        if (PlayerPrefs.GetInt("AddachivKillerBombers1stLevel") == 1)
        {
            SendAchive(achivKillerBombers1stLevel, "achivKillerBombers1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerBombers2stLevel") == 1)
        {
            SendAchive(achivKillerBombers2stLevel, "achivKillerBombers2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerBombers3stLevel") == 1)
        {
            SendAchive(achivKillerBombers3stLevel, "achivKillerBombers3stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerStormTroopers1stLevel") == 1)
        {
            SendAchive(achivKillerStormTroopers1stLevel, "achivKillerStormTroopers1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerStormTroopers2stLevel") == 1)
        {
            SendAchive(achivKillerStormTroopers2stLevel, "achivKillerStormTroopers2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerStormTroopers3stLevel") == 1)
        {
            SendAchive(achivKillerStormTroopers3stLevel, "achivKillerStormTroopers3stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerCruisers1stLevel") == 1)
        {
            SendAchive(achivKillerCruisers1stLevel, "achivKillerCruisers1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerCruisers2stLevel") == 1)
        {
            SendAchive(achivKillerCruisers2stLevel, "achivKillerCruisers2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerCruisers3stLevel") == 1)
        {
            SendAchive(achivKillerCruisers3stLevel, "achivKillerCruisers3stLevel");
        }

        // The support-ship, landing-ship and BTR categories follow the same three-level pattern as
        // the categories above.
        if (PlayerPrefs.GetInt("AddachivKillerSupportShips1stLevel") == 1)
        {
            SendAchive(achivKillerSupportShips1stLevel, "achivKillerSupportShips1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerSupportShips2stLevel") == 1)
        {
            SendAchive(achivKillerSupportShips2stLevel, "achivKillerSupportShips2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerSupportShips3stLevel") == 1)
        {
            SendAchive(achivKillerSupportShips3stLevel, "achivKillerSupportShips3stLevel");
        }

        if (PlayerPrefs.GetInt("AddachivKillerLandingShips1stLevel") == 1)
        {
            SendAchive(achivKillerLandingShips1stLevel, "achivKillerLandingShips1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerLandingShips2stLevel") == 1)
        {
            SendAchive(achivKillerLandingShips2stLevel, "achivKillerLandingShips2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerLandingShips3stLevel") == 1)
        {
            SendAchive(achivKillerLandingShips3stLevel, "achivKillerLandingShips3stLevel");
        }

        if (PlayerPrefs.GetInt("AddachivKillerBTR1stLevel") == 1)
        {
            SendAchive(achivKillerBTR1stLevel, "achivKillerBTR1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerBTR2stLevel") == 1)
        {
            SendAchive(achivKillerBTR2stLevel, "achivKillerBTR2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillerBTR3stLevel") == 1)
        {
            SendAchive(achivKillerBTR3stLevel, "achivKillerBTR3stLevel");
        }

        // The total-kill, hits-row and kills-row groups each check all eight levels, matching the
        // keys AddAchive builds for levels 1 to 8.
        if (PlayerPrefs.GetInt("AddachivTotalKilling1stLevel") == 1)
        {
            SendAchive(achivTotalKilling1stLevel, "achivTotalKilling1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling2stLevel") == 1)
        {
            SendAchive(achivTotalKilling2stLevel, "achivTotalKilling2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling3stLevel") == 1)
        {
            SendAchive(achivTotalKilling3stLevel, "achivTotalKilling3stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling4stLevel") == 1)
        {
            SendAchive(achivTotalKilling4stLevel, "achivTotalKilling4stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling5stLevel") == 1)
        {
            SendAchive(achivTotalKilling5stLevel, "achivTotalKilling5stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling6stLevel") == 1)
        {
            SendAchive(achivTotalKilling6stLevel, "achivTotalKilling6stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling7stLevel") == 1)
        {
            SendAchive(achivTotalKilling7stLevel, "achivTotalKilling7stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivTotalKilling8stLevel") == 1)
        {
            SendAchive(achivTotalKilling8stLevel, "achivTotalKilling8stLevel");
        }

        if (PlayerPrefs.GetInt("AddachivHitsRow1stLevel") == 1)
        {
            SendAchive(achivHitsRow1stLevel, "achivHitsRow1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow2stLevel") == 1)
        {
            SendAchive(achivHitsRow2stLevel, "achivHitsRow2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow3stLevel") == 1)
        {
            SendAchive(achivHitsRow3stLevel, "achivHitsRow3stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow4stLevel") == 1)
        {
            SendAchive(achivHitsRow4stLevel, "achivHitsRow4stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow5stLevel") == 1)
        {
            SendAchive(achivHitsRow5stLevel, "achivHitsRow5stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow6stLevel") == 1)
        {
            SendAchive(achivHitsRow6stLevel, "achivHitsRow6stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow7stLevel") == 1)
        {
            SendAchive(achivHitsRow7stLevel, "achivHitsRow7stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivHitsRow8stLevel") == 1)
        {
            SendAchive(achivHitsRow8stLevel, "achivHitsRow8stLevel");
        }

        if (PlayerPrefs.GetInt("AddachivKillsRow1stLevel") == 1)
        {
            SendAchive(achivKillsRow1stLevel, "achivKillsRow1stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow2stLevel") == 1)
        {
            SendAchive(achivKillsRow2stLevel, "achivKillsRow2stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow3stLevel") == 1)
        {
            SendAchive(achivKillsRow3stLevel, "achivKillsRow3stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow4stLevel") == 1)
        {
            SendAchive(achivKillsRow4stLevel, "achivKillsRow4stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow5stLevel") == 1)
        {
            SendAchive(achivKillsRow5stLevel, "achivKillsRow5stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow6stLevel") == 1)
        {
            SendAchive(achivKillsRow6stLevel, "achivKillsRow6stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow7stLevel") == 1)
        {
            SendAchive(achivKillsRow7stLevel, "achivKillsRow7stLevel");
        }
        if (PlayerPrefs.GetInt("AddachivKillsRow8stLevel") == 1)
        {
            SendAchive(achivKillsRow8stLevel, "achivKillsRow8stLevel");
        }

    }

    //send achive in google
    private void SendAchive(string achivId, string namePrefs)
    {
        // Progress 100.0f reports the achievement as fully completed. The lambda runs when the
        // platform answers, after this method has returned.
        Social.ReportProgress(achivId, 100.0f, (bool success) =>
        {
            if (success == true)
            {
                // Success marks the achievement done and clears the queue flag, so ReloadAchve
                // skips it and AddAchive returns early from then on.
                PlayerPrefs.SetInt(namePrefs, 1);
                PlayerPrefs.SetInt("Add" + namePrefs, 0);
                PlayerPrefs.Save();
            }
            else
            {
                // Failure queues the achievement, so the next ReloadAchve call while signed in
                // retries it. The done flag is left untouched.
                PlayerPrefs.SetInt("Add" + namePrefs, 1);
                PlayerPrefs.Save();
            }
        });
    }

    //show achive UI
    public void ShowAchivments()
    {
        // A signed-in user gets the achievements screen straight away.
        if (Social.localUser.authenticated == true)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // Signs in first and opens the screen only on success. A failed sign-in shows nothing
            // and raises no error. A successful sign-in here does not itself resend queued
            // achievements.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success == true)
                {
                    Social.ShowAchievementsUI();
                }

            });
        }

    }

    //send error UI
    public void SendError(string textMasage)
    {
        // The clone is parented to the GameObject named "Canvas". GameObject.Find returns null
        // when no active object has that name, and reading .transform would then throw.
        Transform clone = Instantiate(prefPanelError, GameObject.Find("Canvas").transform);
        // The message goes into the clone's child named "Text", which must carry a UI Text
        // component.
        clone.Find("Text").GetComponent<Text>().text = textMasage;
        // Plays the "PanelError" clip on the clone. The clone is not destroyed here.
        clone.GetComponent<Animation>().Play("PanelError");
    }

    /// <summary>
    /// Counts one more kill in the stored total and unlocks every total-kill tier whose threshold
    /// is now met.
    /// </summary>
    public void AddTotalKilling()
    {
        // GetInt returns 0 for a missing key, so the first call ever produces 1.
        int countTotalKilling = PlayerPrefs.GetInt("countTotalKilling") + 1;
        // This caps the counter. When 500 is stored, the next call computes 501 and returns before
        // saving, so the stored value stays at 500 and no tier checks run again.
        if (countTotalKilling > 500)
        {
            return;
        }

        // The tiers are separate ifs, so every tier whose threshold is met and whose two flags are
        // both 0 is attempted in the same call. For example, at count 10 with no flags set for
        // levels 1 and 2, both levels go to AddAchive. The flag tests repeat AddAchive's own early
        // return.
        if (countTotalKilling >= 5 && PlayerPrefs.GetInt("achivTotalKilling1stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling1stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 1);
        }
        if (countTotalKilling >= 10 && PlayerPrefs.GetInt("achivTotalKilling2stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling2stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 2);
        }

        if (countTotalKilling >= 25 && PlayerPrefs.GetInt("achivTotalKilling3stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling3stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 3);
        }

        if (countTotalKilling >= 50 && PlayerPrefs.GetInt("achivTotalKilling4stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling4stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 4);
        }

        if (countTotalKilling >= 70 && PlayerPrefs.GetInt("achivTotalKilling5stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling5stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 5);
        }

        if (countTotalKilling >= 100 && PlayerPrefs.GetInt("achivTotalKilling6stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling6stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 6);
        }

        if (countTotalKilling >= 150 && PlayerPrefs.GetInt("achivTotalKilling7stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling7stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 7);
        }

        // Level 8 can fire only at exactly 500, because a count of 501 returns at the cap above.
        if (countTotalKilling >= 500 && PlayerPrefs.GetInt("achivTotalKilling8stLevel") == 0 && PlayerPrefs.GetInt("AddachivTotalKilling8stLevel") == 0)
        {
            AddAchive("achivTotalKilling", 8);
        }




        // The new count is saved after the tier checks. AddAchive may already have saved its own
        // flags during this call.
        PlayerPrefs.SetInt("countTotalKilling", countTotalKilling);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Counts one more consecutive hit, with its own stored counter, the same 500 cap and the same
    /// tier thresholds as AddTotalKilling.
    /// </summary>
    public void AddHitsRow()
    {
        // Reads "countHitsRow", which AddPromah sets back to 0, so this count restarts from 1
        // after each reset.
        int countHitsRow = PlayerPrefs.GetInt("countHitsRow") + 1;
        // The counter stops at 500 and is not saved beyond it. The checks below then no longer run
        // until AddPromah resets it.
        if (countHitsRow > 500)
        {
            return;
        }

        // As in AddTotalKilling, all eight tiers are tested independently, and each one skips when
        // the achievement is already done or queued.
        if (countHitsRow >= 5 && PlayerPrefs.GetInt("achivHitsRow1stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow1stLevel") == 0)
        {
            AddAchive("achivHitsRow", 1);
        }
        if (countHitsRow >= 10 && PlayerPrefs.GetInt("achivHitsRow2stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow2stLevel") == 0)
        {
            AddAchive("achivHitsRow", 2);
        }

        if (countHitsRow >= 25 && PlayerPrefs.GetInt("achivHitsRow3stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow3stLevel") == 0)
        {
            AddAchive("achivHitsRow", 3);
        }

        if (countHitsRow >= 50 && PlayerPrefs.GetInt("achivHitsRow4stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow4stLevel") == 0)
        {
            AddAchive("achivHitsRow", 4);
        }

        if (countHitsRow >= 70 && PlayerPrefs.GetInt("achivHitsRow5stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow5stLevel") == 0)
        {
            AddAchive("achivHitsRow", 5);
        }

        if (countHitsRow >= 100 && PlayerPrefs.GetInt("achivHitsRow6stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow6stLevel") == 0)
        {
            AddAchive("achivHitsRow", 6);
        }

        if (countHitsRow >= 150 && PlayerPrefs.GetInt("achivHitsRow7stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow7stLevel") == 0)
        {
            AddAchive("achivHitsRow", 7);
        }

        if (countHitsRow >= 500 && PlayerPrefs.GetInt("achivHitsRow8stLevel") == 0 && PlayerPrefs.GetInt("AddachivHitsRow8stLevel") == 0)
        {
            AddAchive("achivHitsRow", 8);
        }

        // The incremented streak is saved only after its tier checks.
        PlayerPrefs.SetInt("countHitsRow", countHitsRow);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts one more consecutive kill. The counter, cap and thresholds work exactly as in
    /// AddHitsRow, under the key "countKillsRow".
    /// </summary>
    public void AddKillsRow()
    {
        // A missing key reads as 0, and AddPromah also resets this to 0, so the next call yields
        // 1.
        int countKillsRow = PlayerPrefs.GetInt("countKillsRow") + 1;
        // The counter is held at 500, as in the other counters, until AddPromah resets it.
        if (countKillsRow > 500)
        {
            return;
        }

        // Every met tier whose two flags are 0 is sent to AddAchive in this single call.
        if (countKillsRow >= 5 && PlayerPrefs.GetInt("achivKillsRow1stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow1stLevel") == 0)
        {
            AddAchive("achivKillsRow", 1);
        }
        if (countKillsRow >= 10 && PlayerPrefs.GetInt("achivKillsRow2stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow2stLevel") == 0)
        {
            AddAchive("achivKillsRow", 2);
        }

        if (countKillsRow >= 25 && PlayerPrefs.GetInt("achivKillsRow3stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow3stLevel") == 0)
        {
            AddAchive("achivKillsRow", 3);
        }

        if (countKillsRow >= 50 && PlayerPrefs.GetInt("achivKillsRow4stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow4stLevel") == 0)
        {
            AddAchive("achivKillsRow", 4);
        }

        if (countKillsRow >= 70 && PlayerPrefs.GetInt("achivKillsRow5stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow5stLevel") == 0)
        {
            AddAchive("achivKillsRow", 5);
        }

        if (countKillsRow >= 100 && PlayerPrefs.GetInt("achivKillsRow6stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow6stLevel") == 0)
        {
            AddAchive("achivKillsRow", 6);
        }

        if (countKillsRow >= 150 && PlayerPrefs.GetInt("achivKillsRow7stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow7stLevel") == 0)
        {
            AddAchive("achivKillsRow", 7);
        }

        if (countKillsRow >= 500 && PlayerPrefs.GetInt("achivKillsRow8stLevel") == 0 && PlayerPrefs.GetInt("AddachivKillsRow8stLevel") == 0)
        {
            AddAchive("achivKillsRow", 8);
        }


        // The incremented kill streak is saved after the checks.
        PlayerPrefs.SetInt("countKillsRow", countKillsRow);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets both consecutive counters back to 0 and saves them. countTotalKilling is left
    /// untouched, and already unlocked or queued achievements keep their flags.
    /// </summary>
    public void AddPromah()
    {
        PlayerPrefs.SetInt("countHitsRow", 0);
        PlayerPrefs.SetInt("countKillsRow", 0);
        PlayerPrefs.Save();
    }


}
