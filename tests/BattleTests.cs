// Бой, сцена 1: панель раунда, ход раунда, победа и конец игры, настройки и меню, рейтинги, реклама.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts with Game.Load on scene 1, often with prefs, then steps time with Game.Frames
/// and checks UI text, prefs and an empty Engine.Errors.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Resolved on each access, so it always gives the controller of the scene loaded now, not one
    /// captured before a reload.
    /// </summary>
    static DefenderController Dc => Camera.main.GetComponent<DefenderController>();
    static T Cam<T>() => Camera.main.GetComponent<T>();
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static GameObject[] Roots(string name) => Engine.Roots.Where(o => o.name == name).ToArray();
    static T Ui<T>(string path) => Game.Get<T>("Canvas/" + path);
    /// <summary>
    /// The Canvas path is tried first and Game.Obj with the bare path is the fallback, so one
    /// helper serves objects both inside and outside the Canvas. It reads activeSelf, so an object
    /// under a hidden parent can still count as on.
    /// </summary>
    static bool On(string path) => (Engine.Find("Canvas/" + path) ?? Game.Obj(path)).activeSelf;
    static string Text(string path) => Game.Text("Canvas/" + path);
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// Gives the five panel counts in a fixed order, three ship kinds then two aircraft kinds, e.g.
    /// "5 5 3 1 2" for round 1. NextRoundSpawnsReleasesAndEnemiesHitThePlayer compares it with the
    /// spawned counts in the same order.
    /// </summary>
    static string Panel() => string.Join(" ", new[] { "Ship_1", "Ship_2", "Ship_3", "Air_01", "Air_02" }.Select(p => Text("PanelNext/" + p + "/Text")));

    // Снаряд игры там, где он нужен; снаряд пушки 2-го уровня: -100.
    static void Put(Transform pref, Vector3 at) => Object.Instantiate(pref).position = at;
    static void Shell(GameObject at)
    {
        // The cannon's bullet prefab is spawned on the target's centre, so the following frames
        // find it touching the target; mainCamera is set by hand on this copy.
        var b = Object.Instantiate(Cam<PushkaScript>().prefBulletPushki).GetComponent<BulletScript>();
        b.transform.position = at.transform.position;
        b.livel = 2;
        b.mainCamera = Camera.main.transform;
    }

    // Живые враги сбиты (крейсеру - два снаряда), кроме spare.
    static void KillAll(GameObject spare = null)
    {
        // lives is read through dynamic from the first MonoBehaviour on each object, so an object
        // whose first script lacks lives fails at run time. Enemies already at 0 get no shells, so
        // repeated calls skip dead ones.
        foreach (string tag in new[] { "Ship", "Ship2", "Ship3", "bomber" })
            foreach (GameObject g in Tagged(tag).Where(g => g != spare && (int)((dynamic)g.GetComponents<MonoBehaviour>()[0]).lives > 0))
                for (int i = tag == "Ship" ? 2 : 1; i > 0; i--) Shell(g);
    }

    // Раунд начат и выигран: через ~2 с бой загружается заново.
    static void Win()
    {
        // body is taken from the old scene; after the reload the test expects it to compare equal
        // to null, which is how the rebuild is detected.
        GameObject body = Game.Obj("MyBody");
        Dc.NextRound();
        Game.Frames(30);
        KillAll();
        // At 95 frames after the last kill the battle still stands and Errors is checked; by 110
        // frames it has reloaded. Any change to the end-of-round delay must stay inside this
        // window.
        Game.Frames(95);
        Assert.Empty(Engine.Errors);
        Game.Frames(15);
        Assert.True(body == null && Engine.SceneIndex == 1);
        Game.Frames(1);
    }

    // Ползунок или переключатель настроек и его событие.
    static void Set(string name, float value)
    {
        GameObject g = Game.Obj("Canvas/GroupSettings/" + name);
        // A Slider takes the value as is; otherwise the object must have a Toggle, which is on for
        // any nonzero value. The handler stored for g in Scenes.OnChange is then called by hand,
        // after the value is set, so it sees the new one.
        if (g.GetComponent<Slider>() is Slider s) s.value = value; else g.GetComponent<Toggle>().isOn = value != 0;
        Scenes.OnChange[g]();
    }

    [Fact]
    public void StartPanelNightAndShopUpgrades()
    {
        // ValueMoney shows money minus delta_money: 700 - 200 = 500. After a win,
        // KillsScoreCountersAndRoundWon finds that difference raised by the round money 218.
        Game.Load(1, ("money", 700), ("delta_money", 200));
        Game.Frames(1);
        Assert.Equal(("Уровень 1", "Начать", "5 5 3 1 2", "+ 218", "500"), (Text("PanelNext/ThisRound"),
            Text("PanelNext/ButtonNext/Text"), Panel(), Text("PanelNext/roundMoney"), Text("ValueMoney")));
        Assert.True(On("WaterDay") && !On("WaterNight") && Cam<Skybox>().material.name == "DefaultSkyBox");
        Assert.False(On("Raketnica") || On("AutoZenitka") || On("MinePole1") || Cam<ZenikaScript>().secondStvol);
        Assert.False(Ui<Button>("ButtonRacetnica").interactable);

        // Девятый раунд по-английски: ночь, всё куплено в магазине.
        Game.Load(1, ("lang", 1), ("round", 8), ("kit", 3), ("Zenitka", 3), ("Pushka", 2), ("AutoZenitka", 2), ("Raketnica", 3), ("mine", 3));
        // The panel shows the round pref plus one: 8 gives Round 9, and the pref 1 after a win
        // gives Уровень 2. lang 1 switches the texts to English.
        Game.Frames(1);
        Assert.Equal(("Round 9", "Start", "7 8 5 1 3", "+ 318", "3"), (Text("PanelNext/ThisRound"),
            Text("PanelNext/ButtonNext/Text"), Panel(), Text("PanelNext/roundMoney"), Text("ValueKit")));
        Assert.True(On("WaterNight") && !On("WaterDay") && Cam<Skybox>().material.name == "NightSkyBox");
        Assert.Equal(0.1f, Game.Get<Light>("Light").intensity);
        var (zen, rac) = (Cam<ZenikaScript>(), Game.Get<RacetnicaScript>("Raketnica"));
        Assert.True(zen.secondStvol && zen.Tracer && zen.livelBullet == 2 && Cam<PushkaScript>().livelBullet == 2 && On("pushka/Base/Bashnya/Stvol_2"));
        Assert.True(On("AutoZenitka") && Game.Get<AutoZenitkaScript>("AutoZenitka").livelBullet == 2);
        Assert.True(On("Raketnica/DopRacket1") && rac.isSecondBullet && rac.autoGun && Ui<Button>("ButtonRacetnica").interactable);
        Assert.True(On("MinePole1") && On("MinePole2") && On("WaterMines"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NextRoundSpawnsReleasesAndEnemiesHitThePlayer()
    {
        Game.Load(1);
        Game.Frames(1);
        string panel = Panel();
        // Counted before any frame runs, so NextRound must create all ships and both aircraft
        // groups at once; the groups stay inactive until frames pass.
        Dc.NextRound();
        GameObject[] bombers = Roots("GroupBomber(Clone)"), shturm = Roots("Shturmovik(Clone)");
        Assert.Equal(panel, string.Join(" ", new[] { "Ship", "Ship2", "Ship3" }.Select(t => Tagged(t).Length)
            .Append(bombers.Length).Append(shturm.Length)));
        Assert.False(On("PanelNext"));
        Assert.DoesNotContain(bombers.Concat(shturm), g => g.activeSelf);
        Game.Frames(30);        // бомберы - сразу, штурмовики позже
        Assert.True(bombers.All(g => g.activeSelf) && Tagged("bomber").Length == 3);
        Assert.DoesNotContain(shturm, g => g.activeSelf);

        bool shipFired = false, bombed = false;   // корабли стреляют с 350, бомберы бомбят со 165
        // The 2000 frames are sampled every 10 frames, and the flags are ORed, so one sighting in
        // any sample is enough. A bullet that lives only between two samples would be missed.
        for (int i = 0; i < 200; i++)
        {
            Game.Frames(10);
            shipFired |= Tagged("shipBullet").Length > 0;
            bombed |= Tagged("airBullet").Length > 0;
        }
        Assert.True(shipFired && bombed);
        // A value between 1 and 99 means the player was hit but is alive. The label must show the
        // same number with a percent sign, e.g. 95 gives 95%.
        float lives = Ui<Slider>("lives").value;
        Assert.InRange(lives, 1, 99);
        Assert.Equal(lives + "%", Text("lives/Text"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KillsScoreCountersAndRoundWon()
    {
        Game.Load(1, ("score", 1000), ("summscore", 5000), ("maxscore", 900), ("money", 700), ("delta_money", 200));
        Game.Frames(1);
        Dc.NextRound();
        Game.Frames(30);
        Shell(Tagged("Ship2")[0]);
        Game.Frames(1);
        // The Select is lazy: string.Join pulls all eleven items, one frame apart. The shown score
        // climbs 50 a frame from 1000 to 1450 and then holds, so the Ship2 kill is worth 450, the
        // 5 * 450 term below.
        var shown = Enumerable.Range(0, 11).Select(_ => { Game.Frames(1); return Text("Score"); });
        Assert.Equal("1050 1100 1150 1200 1250 1300 1350 1400 1450 1450 1450", string.Join(" ", shown));

        GameObject body = Game.Obj("MyBody");
        KillAll(Tagged("Ship")[0]);
        Game.Frames(150);       // крейсер жив - раунд идёт
        Assert.True(body != null);
        KillAll();              // всего 5 крейсеров, 5 кораблей поддержки, 3 катера, 3 бомбера
        // Checked 95 frames after the last kill and found reloaded 10 frames later, a tighter form
        // of the window Win relies on.
        Game.Frames(95);
        Assert.True(body != null);
        // The counters add up the whole round, including the first Ship2 kill and both KillAll
        // calls: 5 + 5 + 3 + 3 = 16.
        Assert.Equal(new[] { 5, 5, 3, 3, 16 }, new[] { "countKillsSupportShips", "countKillsCruisers", "countKillsLandingShips",
            "countKillsBombers", "countTotalKilling" }.Select(Pref));
        // Без входа в Play Games достижения ждут в очереди.
        foreach (string a in new[] { "KillerSupportShips1", "KillerCruisers1", "TotalKilling1", "TotalKilling2", "KillsRow2" })
            Assert.Equal((1, 0), (Pref("Addachiv" + a + "stLevel"), Pref("achiv" + a + "stLevel")));
        // Queued means the Addachiv... pref is 1 and the achiv... pref is 0. Once sent,
        // BoardsAndQueuedAchievements finds the pair reversed and a Social report made.
        Assert.Empty(Social.reportedProgress);
        Assert.Empty(Engine.Errors);

        Game.Frames(10);        // ~2 с: GoodEndGame, бой заново
        Assert.True(body == null && Engine.SceneIndex == 1);
        // The starting score 1000 plus the round's 9650 gives 10650. summscore gains the same
        // 9650, going from 5000 to 14650, and maxscore 900 becomes 10650.
        int score = 1000 + 5 * 700 + 5 * 450 + 3 * 300 + 3 * 1000;
        Assert.Equal(new[] { score, 5000 + score - 1000, score, 1 }, new[] { "score", "summscore", "maxscore", "round" }.Select(Pref));
        Assert.Equal(500 + 218, Pref("money") - Pref("delta_money"));
        Game.Frames(1);
        Assert.Equal(("Уровень 2", score.ToString()), (Text("PanelNext/ThisRound"), Text("Score")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GameOverKitCountdownAndExplosionVolume()
    {
        Game.Load(1, ("kit", 1), ("Sound", 50));
        Game.Frames(1);
        Dc.NextRound();
        Vector3 body = Game.Obj("MyBody").transform.position;
        Transform bomb = Dc.GroupBomber.GetChild(0).GetComponent<BomberScript>().prefBulletBomber;
        void Bombs() { for (int i = 0; i < 10; i++) Put(bomb, body); Game.Frames(1); }

        // A single ship cannon shell leaves the label at 95%; the ten bombs in one frame then
        // bring it to 0%.
        Put(Dc.listShips[0].GetComponent<ShipScript>().prefBulletPushki, body);
        Game.Frames(1);
        Assert.Equal("95%", Text("lives/Text"));
        Bombs();
        Assert.Equal("0%", Text("lives/Text"));
        // Громкость взрыва valueSound / 100f, у shipBullet и airBullet.
        Assert.Equal(Enumerable.Repeat(0.5f, 11), Roots("SoundBomb(Clone)").Select(g => g.GetComponent<AudioSource>().volume));
        Assert.True(On("GameOver") && !On("lives") && !On("Button") && Ui<Button>("GameOver/Button").interactable);
        Game.Frames(150);
        Assert.Equal("12", Text("GameOver/Button/time"));

        Game.Get<MyBodyScript>("MyBody").AddHP();
        Assert.True(!On("GameOver") && On("lives") && On("Button") && Pref("kit") == 0);
        Assert.Equal((100f, "100%", "0"), (Ui<Slider>("lives").value, Text("lives/Text"), Text("ValueKit")));

        Bombs();                // снова 0, аптечек нет
        Assert.True(On("GameOver") && !Ui<Button>("GameOver/Button").interactable);
        // The countdown reaches 1 while scene 1 is still loaded; within 30 more frames the game
        // goes to scene 0, not back to the battle.
        Game.Frames(700);
        Assert.Equal(("1", 1), (Text("GameOver/Button/time"), Engine.SceneIndex));
        Assert.Empty(Engine.Errors);
        Game.Frames(30);
        Assert.Equal(0, Engine.SceneIndex);
    }

    [Fact]
    public void SettingsKeptInPrefs()
    {
        Game.Load(1, ("Sound", 50), ("Sensitive", 30));
        Game.Frames(1);
        Dc.OpenCloseSettings();
        Assert.True(On("GroupSettings") && !On("PanelNext"));
        Set("SliderSound", 0);
        Assert.Equal(("sound_off", 0), (Ui<Image>("GroupSettings/ImageSound").sprite.name, Pref("Sound")));
        Set("SliderSound", 80);
        Set("SliderSensitiv", 100);
        Set("TogglePopadanie", 1);
        Set("ToggleFire", 1);
        Set("ToggleUseJoystick", 1);
        Assert.Equal(("sound_on", 80), (Ui<Image>("GroupSettings/ImageSound").sprite.name, Dc.valueSound));
        Assert.True(Cam<PushkaScript>().vibroFire && On("SensitiveJoystick") && !On("SensitivePanel"));
        Dc.OpenCloseSettings();
        Assert.True(!On("GroupSettings") && On("PanelNext"));
        Assert.Empty(Engine.Errors);

        // Reloaded with no pref list, so the values the controls show below come from the prefs
        // that Set wrote earlier.
        Engine.LoadScene(1);
        Game.Frames(1);
        Assert.Equal(new[] { 80, 100, 1, 1, 1 }, new[] { "Sound", "Sensitive", "VibroPopadanie", "VibroFire", "UseJoystick" }.Select(Pref));
        Assert.Equal((80f, 100f), (Ui<Slider>("GroupSettings/SliderSound").value, Ui<Slider>("GroupSettings/SliderSensitiv").value));
        Assert.All(new[] { "Popadanie", "Fire", "UseJoystick" }, t => Assert.True(Ui<Toggle>("GroupSettings/Toggle" + t).isOn));
        Set("ToggleUseJoystick", 0);
        Assert.True(!On("SensitiveJoystick") && On("SensitivePanel") && Pref("UseJoystick") == 0);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MenuPauseSpeedRadarReloadAndExits()
    {
        Game.Load(1);
        Game.Frames(1);
        GameObject body = Game.Obj("MyBody");
        Dc.OpenCloseMenu();
        Assert.True(On("Menu") && !On("PanelNext") && Text("Menu/Reload/Text") == "Назад");
        Dc.ReloadGame();        // на панели раунда - только закрыть меню
        Game.Frames(1);
        Assert.True(!On("Menu") && On("PanelNext") && body != null);

        Dc.NextRound();
        Dc.OpenCloseMenu();     // пауза сразу: часы раунда стоят, бомберы ждут
        Game.Frames(50);
        Assert.Empty(Tagged("bomber"));
        Dc.OpenCloseMenu();
        Game.Frames(30);
        // Reads DoablSpeed by dynamic from the first MonoBehaviour of every enemy and keeps the
        // distinct values, so a one-element result means all enemies share that speed.
        int[] Speeds() => new[] { "Ship", "Ship2", "Ship3", "btr", "bomber" }.SelectMany(Tagged)
            .Select(g => (int)((dynamic)g.GetComponents<MonoBehaviour>()[0]).DoablSpeed).Distinct().ToArray();
        Dc.SetDoablSpeed();
        Assert.True(Ui<Outline>("DoublSpeed").enabled);
        Assert.Equal(new[] { 2 }, Speeds());
        Transform ship = Tagged("Ship")[0].transform;
        Vector3 at = ship.position;
        Dc.OpenCloseMenu();
        Assert.True(Text("Menu/Reload/Text") == "Переиграть" && Cam<ZenikaScript>().pause);
        Dc.SetDoablSpeed();     // на паузе не действует
        Game.Frames(10);
        // Pause sets every DoablSpeed to 0 and the ship stays put. On resume the speeds return as
        // 1, not 2, with the outline off, so a pause drops the doubled speed.
        Assert.Equal(new[] { 0 }, Speeds());
        Assert.Equal(at, ship.position);
        Dc.OpenCloseMenu();
        Assert.True(!On("Menu") && !Cam<ZenikaScript>().pause && !Ui<Outline>("DoublSpeed").enabled);
        Assert.Equal(new[] { 1 }, Speeds());
        Game.Frames(1);
        Assert.NotEqual(at, ship.position);

        Transform radar = Game.Obj("Canvas/RadarParent/Radar").transform;
        foreach (float x in new[] { 2f, 1f })
        {
            Dc.OpenCloseRadar(radar);
            Assert.Equal(new Vector3(x, x, 1), radar.localScale);
        }

        Dc.ReloadGame();        // в бою - заново
        Assert.True(On("PanelLoad"));
        Assert.Empty(Engine.Errors);
        Game.Frames(1);
        Assert.True(body == null && Engine.SceneIndex == 1);
        Game.Frames(1);
        Dc.ExitMainMenu();
        Game.Frames(1);
        Assert.Equal(0, Engine.SceneIndex);
        Game.Load(1);
        Game.Frames(1);
        Dc.OpenCloseShop();
        Assert.Empty(Engine.Errors);
        Game.Frames(1);
        Assert.Equal(2, Engine.SceneIndex);
    }

    [Fact]
    public void RatePromptOnceAfterRoundThreeAndRank()
    {
        Game.Load(1, ("round", 2));
        Game.Frames(1);
        Assert.False(On("PanelURL"));
        Game.Load(1, ("round", 3));
        Game.Frames(1);
        Assert.True(On("PanelURL") && Text("PanelURL/Text") == "Понравилась игра?" && Pref("OpenURL") == 1);
        Dc.OpenURLGoogle();
        Assert.False(On("PanelURL"));
        Assert.Empty(Engine.Errors);
        // Reloaded without prefs given, so OpenURL stays 1 and the prompt does not come back.
        Engine.LoadScene(1);
        Game.Frames(1);
        Assert.False(On("PanelURL"));

        // Погоны по сохранённому счёту (MyBodyScript.listPagon).
        foreach (var (score, pagon) in new[] { (9999, (string)null), (10000, "Pagon1"), (649999, "Pagon6"), (1500000000, "Pagon25") })
        {
            Game.Load(1, ("score", score));
            Game.Frames(1);
            Assert.Equal((pagon, pagon), (Ui<Image>("Pagon/Left").sprite?.name, Ui<Image>("Pagon/Right").sprite?.name));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void BoardsAndQueuedAchievements()
    {
        Game.Load(1, ("summscore", 14650), ("maxscore", 10650), ("AddachivKillerBombers1stLevel", 1));
        Game.Frames(1);
        Assert.Empty(Social.reportedProgress);      // не вошёл
        Game.Get<MyBodyScript>("MyBody").LiderBoard();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(new[] { ("YOUR_LEADERBOARD_ID_TOTAL_SCORE", 14650L), ("YOUR_LEADERBOARD_ID_MAX_SCORE", 10650L) }, Social.reportedScores);

        Engine.LoadScene(1);    // вошёл: Start отправляет очередь
        Game.Frames(1);
        Assert.Equal(new[] { ("YOUR_ACHIEVEMENT_ID_KILLER_BOMBERS_1", 100.0) }, Social.reportedProgress);
        Assert.Equal((1, 0), (Pref("achivKillerBombers1stLevel"), Pref("AddachivKillerBombers1stLevel")));
        Cam<AchivmentsScript>().AddAchive("achivKillerCruisers", 2);
        // The second identical call adds no report: past the bombers entry exactly one report
        // remains. The pref name is the id plus the level plus stLevel,
        // achivKillerCruisers2stLevel.
        Cam<AchivmentsScript>().AddAchive("achivKillerCruisers", 2);
        Assert.Equal(("YOUR_ACHIEVEMENT_ID_KILLER_CRUISERS_2", 100.0), Assert.Single(Social.reportedProgress.Skip(1)));
        Assert.Equal(1, Pref("achivKillerCruisers2stLevel"));
        Assert.Empty(Engine.Errors);

        Game.Load(1);
        Game.Frames(1);
        Cam<AchivmentsScript>().ShowAchivments();
        Assert.True(Social.localUser.authenticated);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdsNoFillAndNoAdsPurchase()
    {
        Game.Load(1, ("IterationADS", 2));
        Game.Frames(1);
        Win();                  // третья игра, показа нет - бой заново
        Assert.Equal(3, Pref("IterationADS"));

        // Куплено no_ADS, баннер загружен - мимо рекламы.
        PlayerPrefs.SetInt("no_ADS", 1);
        Game.Get<MainAdsScript>("Ads").bannerLoaded = true;
        Win();
        Assert.Equal(3, Pref("IterationADS"));

        // Без покупки - путём рекламы: счётчик сброшен, бой заново.
        PlayerPrefs.SetInt("no_ADS", 0);
        Game.Get<MainAdsScript>("Ads").bannerLoaded = true;
        Win();
        // Without no_ADS and with a banner loaded, the counter drops from 3 to 0. Win's own checks
        // also show that this ad path still reloads scene 1 within its frame window.
        Assert.Equal(0, Pref("IterationADS"));
        Assert.Empty(Engine.Errors);
    }
}
