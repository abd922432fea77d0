// Guns of the battle, the cannon, RPG, rocket launcher, landing boat and carriers, and the damage rules they rest on.
using System;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each helper reads live scene state through Camera.main or Engine.Roots, so it is valid only
/// after Game.Load has built scene 1 and at least one frame has run.
/// </summary>
public class GunTests
{
    static DefenderController Dc => Camera.main.GetComponent<DefenderController>();
    static RacetnicaScript Rac => Game.Get<RacetnicaScript>("Raketnica");
    /// <summary>
    /// Only active root objects are counted, so cannon shells returned to the pool as inactive
    /// objects are left out, while destroyed ones disappear from Engine.Roots.
    /// </summary>
    static int Count(string name) => Engine.Roots.Count(o => o.name == name && o.activeSelf);
    static bool On(string path) => Game.Obj(path).activeSelf;
    static int P(string key) => PlayerPrefs.GetInt(key);
    static Text Ammo(string gun) => Game.Get<Text>("Canvas/Patrons/" + gun + "Group/Value");
    static void Fire(bool down) => CnInputManager.SetButton("Fire", down);
    static void Axis(float x, float y) { CnInputManager.SetAxis("Horizontal", x); CnInputManager.SetAxis("Vertical", y); }

    // The game's ship prefab (0 cruiser, 1 support ship, 2 landing boat) at (x, 0, z), heading y.
    static Transform Ship(int kind, float x, float z, float y)
    {
        // Ships are spawned straight from the controller's listShips prefabs under GroupShip, so
        // the kind index must be 0, 1 or 2.
        Transform s = Object.Instantiate(Dc.listShips[kind], Dc.GroupShip);
        s.position = new Vector3(x, 0, z);
        s.rotation = Quaternion.Euler(0, y, 0);
        // Landing boats carry Ship3Script and the other kinds ShipScript, so the radar group has
        // to be set on whichever script is present before the ship's first frame.
        if (kind == 2) s.GetComponent<Ship3Script>().groupRadar = Dc.groupRadar;
        else s.GetComponent<ShipScript>().groupRadar = Dc.groupRadar;
        return s;
    }

    static int Lives(Transform ship) => ship.GetComponent<ShipScript>().lives;

    // The game's shot (gun 1 zenitka, 2 cannon, 3 RPG, 4 auto zenitka) into the target (up higher), one frame.
    static void Hit(Transform target, int gun, int livel = 1, float up = 0)
    {
        GameObject cam = Camera.main.gameObject;
        // The auto zenitka is not on the camera, so its bullet prefab is taken from the
        // controller's auto zenitka prefab, and any gun number other than 1, 2 or 3 lands there.
        Transform b = Object.Instantiate(gun == 1 ? cam.GetComponent<ZenikaScript>().prefBulletZenitki
            : gun == 2 ? cam.GetComponent<PushkaScript>().prefBulletPushki
            : gun == 3 ? cam.GetComponent<RPGScript>().prefBulletRPG
            : Dc.prefAutoZenitka.GetComponent<AutoZenitkaScript>().prefBulletZenitki);
        // Placing the bullet on the target, raised by up, lets a single frame resolve the hit
        // without aiming; livel is the gun level the damage scales by.
        b.position = target.position + Vector3.up * up;
        b.GetComponent<BulletScript>().livel = livel;
        // Every Hit runs exactly one frame, so several hits in a row also advance ship movement
        // and timers by one frame each.
        Game.Frames(1);
    }

    [Fact]
    public void GunsSwitchAimAndSpendAmmo()
    {
        // Sensitivity 100 with the joystick turns at the full rate; Raketnica 1 unlocks the rocket
        // launcher for the later switch.
        Game.Load(1, ("Sensitive", 100), ("UseJoystick", 1), ("Raketnica", 1));
        Game.Frames(1);
        Dc.NextRound();
        Dc.SetZenitku();
        Assert.Same(Dc.zenitkaPointCamera, Camera.main.transform.parent);
        Assert.True(On("Canvas/MushkaZenitka") && !On("Canvas/MushkaPushka") && !Dc.pushkaGlobal.gameObject.activeSelf);
        Assert.Equal("zenitka_active", Game.Get<Image>("Canvas/ButtonZenitka").sprite.name);
        Axis(1, 0);
        // At 50 frames a second this is one second of full right input, which gives 30 degrees of
        // yaw; the radar turns with it about z.
        Game.Frames(50);
        Assert.Equal(30, Dc.zenitkaGlobal.eulerAngles.y, 1);
        Assert.Equal(30, Dc.radar.eulerAngles.z, 1);
        Axis(0, 1); // up to the stop
        Game.Frames(400);
        // The value is a quaternion component, not an angle: after 400 frames the barrel rests at
        // its upper stop.
        Assert.InRange(Dc.zenitkaBashnya.localRotation.x, 0.6f, 0.61f);
        Axis(0, 0);
        Fire(true);
        Game.Frames(100);
        // 694 is 700 minus six rounds, all of them fired while the button was held across the
        // switch; releasing it after the switch still ends the zenitka's burst.
        Dc.SetRPG(); // switched with Fire held: the release stops the zenitka too
        Fire(false);
        Game.Frames(30);
        Assert.Equal("694", Ammo("Zenitka").text);
        Assert.Equal(30, Dc.rPGGlobal.eulerAngles.y, 1); // the new gun keeps the aim
        Dc.SetRacetnica();
        Assert.Same(Dc.racetnicaBashnya, Camera.main.transform.parent);
        Assert.Equal(20, Camera.main.fieldOfView);
        Assert.True(On("Canvas/MushkaRacetnica") && !On("Canvas/MushkaRPG"));
        Assert.Equal("raketnica_active", Game.Get<Image>("Canvas/ButtonRacetnica").sprite.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PanelAimsSlowerByItsSensitivityWithinTheCannonLimits()
    {
        Game.Load(1, ("Sensitive", 80));
        Game.Frames(1);
        Dc.NextRound(); // the cannon; no UseJoystick: the panel
        Assert.True(On("Canvas/SensitivePanel") && !On("Canvas/SensitiveJoystick"));
        Axis(1, -1);
        // 80/800 of 30 gives 3 degrees a second, so 500 frames (10 s) reach 30 degrees, the same
        // yaw that takes one second at sensitivity 100.
        Game.Frames(500); // 30 * 80/800 degrees a second
        Assert.Equal(30, Dc.pushkaGlobal.eulerAngles.y, 1);
        // The negative vertical input drives the cannon to its lower stop, which is the quaternion
        // component in this narrow range.
        Assert.InRange(Dc.pushkaBashnya.localRotation.x, 0.629f, 0.63f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ZenitkaOverheatsAndStopsUntilCooled()
    {
        Game.Load(1);
        Game.Frames(1);
        Dc.SetZenitku();
        Fire(true);
        Game.Frames(450); // 28 shots of +3: 92 overheats
        // 700 minus 672 is 28 rounds before the heat gauge blocks fire; the 120 frames that follow
        // add no shot.
        Assert.Equal("672", Ammo("Zenitka").text);
        Assert.Equal(0.92f, Game.Get<Image>("Canvas/ZenitkaTerm").fillAmount, 2);
        Game.Frames(120);
        Assert.Equal("672", Ammo("Zenitka").text);
        // After 220 idle frames the gauge has cooled enough, and two more rounds leave 670.
        Game.Frames(100); // cooled below 75: fires again
        Assert.Equal("670", Ammo("Zenitka").text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RocketLauncherSightShowsOkAndFireSinksTheShip()
    {
        Game.Load(1, ("Raketnica", 1));
        Game.Frames(1);
        Dc.NextRound();
        Dc.SetRacetnica();
        Transform ship = Ship(1, 0, 300, 180); // support ship dead ahead
        Game.Frames(2);
        Assert.True(On("Canvas/MushkaRacetnica/OK") && !On("Canvas/MushkaRacetnica/NO"));
        Fire(true);
        Game.Frames(2);
        Fire(false);
        // The launcher starts with 8 rockets here, so one shot leaves 7.
        Assert.Equal(7, Rac.freeCauntBullet);
        Assert.Equal(1, Count("raceta(Clone)"));
        // UseCel is true while a rocket is tracking this ship, and the sight then switches from OK
        // to NO.
        Assert.True(Rac.UseCel(ship) && On("Canvas/MushkaRacetnica/NO")); // a rocket is already after it
        Game.Frames(150);
        // A sunk support ship is worth 450 points.
        Assert.Equal((0, 450), (Lives(ship), Dc.score));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CannonFiresPooledShellsUntilItsLast()
    {
        // Cannon level 2 sets the shell's livel to 2; VibroFire makes each shot vibrate; the two
        // row counters start non-zero so that their reset can be seen.
        Game.Load(1, ("Pushka", 2), ("VibroFire", 1), ("countHitsRow", 3), ("countKillsRow", 2));
        Game.Frames(1);
        Dc.SetPushku();
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        Fire(true);
        Game.Frames(1);
        Fire(false);
        Console.SetOut(console);
        // The vibration call is detected only through console output, so Console.Out is swapped
        // out for just that one frame and restored before any assertion.
        Assert.Contains("Vibrate", log.ToString());
        BulletScript shell = Game.Get<BulletScript>("PushkaBullet(Clone)");
        Assert.Equal((2, 2), (shell.indexGun, shell.livel));
        Assert.Equal("199", Ammo("Pushka").text);
        // A missed shell is disabled rather than destroyed, and a miss clears both hit and kill
        // row counters.
        Game.Frames(155); // a miss: back to the pool, rows reset
        Assert.False(shell.gameObject.activeSelf);
        Assert.Equal(0, P("countHitsRow") + P("countKillsRow"));
        Fire(true);
        Game.Frames(55);
        // The next shot reuses the pooled shell first, then a second instance is created once it
        // is in flight, so there are two clones and 197 rounds left from 200.
        Assert.True(shell.gameObject.activeSelf); // from the pool
        Assert.Equal(2, Engine.Roots.Count(o => o.name == "PushkaBullet(Clone)"));
        Assert.Equal("197", Ammo("Pushka").text);
        // At one shot a second (50 frames), 10400 frames cover the remaining 197 rounds; at zero
        // the counter turns red and every shell ends inactive.
        Game.Frames(52 * 200); // once a second to the last
        Assert.Equal(("0", Color.red), (Ammo("Pushka").text, Ammo("Pushka").color));
        Assert.Equal(0, Count("PushkaBullet(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RpgLaunchesRocketsThatLiveThreeSecondsUntilItsLast()
    {
        Game.Load(1);
        Game.Frames(1);
        Dc.SetRPG();
        Fire(true);
        Game.Frames(1);
        BulletScript rocket = Game.Get<BulletScript>("RPGBullet(Clone)");
        Assert.True(rocket.indexGun == 3 && rocket.run);
        // RPG rockets are destroyed outright after three seconds, not pooled, so the Unity null
        // check becomes true; by frame 157 two have been fired, which leaves 98 of 100.
        Game.Frames(155); // the 2nd at 2 s, the 1st gone at 3 s
        Assert.True(rocket == null);
        Assert.Equal(1, Count("RPGBullet(Clone)"));
        Assert.Equal("98", Ammo("RPG").text);
        // 10200 frames at one rocket every two seconds cover the remaining 98, after which none
        // are left in flight.
        Game.Frames(102 * 100);
        Assert.Equal(("0", Color.red), (Ammo("RPG").text, Ammo("RPG").color));
        Assert.Equal(0, Count("RPGBullet(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LauncherCountsRocketsAndRocketsWithoutTargetBurnOut()
    {
        Game.Load(1, ("Raketnica", 1));
        Game.Frames(2);
        // With Raketnica 1 the launcher holds 8; setting isSecondBullet after Start raises the
        // count to 12 within the next few frames.
        Assert.Equal(8, Rac.freeCauntBullet);
        Rac.isSecondBullet = true; // flag set after the launcher's Start
        Game.Frames(3);
        Assert.Equal(12, Rac.freeCauntBullet);
        Transform ship = Ship(0, 0, 600, 90);
        // Thirteen requests with twelve rockets: the last request finds the count at zero and
        // launches nothing.
        for (int i = 0; i < 13; i++) Rac.SetCel(ship);
        Assert.Equal((0, 12), (Rac.freeCauntBullet, Count("raceta(Clone)")));
        Object.Destroy(ship.gameObject); // target gone: they fly on
        Game.Frames(1);
        Vector3 was = Game.Obj("raceta(Clone)").transform.position;
        // With their target destroyed the rockets keep flying straight, more than 500 units in 220
        // frames, and all of them are gone within the next 40 frames.
        Game.Frames(220);
        Assert.Equal(12, Count("raceta(Clone)"));
        Assert.True(Vector3.Distance(was, Game.Obj("raceta(Clone)").transform.position) > 500);
        Game.Frames(40);
        Assert.Equal(0, Count("raceta(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AutoLauncherPicksLivingFarShipsNoRocketIsAfterAndPauses()
    {
        // Raketnica level 3 fires on its own at ships it chooses: alive, at least 50 away, and not
        // already chased by a rocket.
        Game.Load(1, ("Raketnica", 3));
        Game.Frames(2);
        Assert.Equal(12, Rac.freeCauntBullet);
        Transform cruiser = Ship(0, -15, 290, 90), support = Ship(1, -15, 490, 90);
        Ship(1, -15, -45, 90); // nearer than 50
        // A ship whose lives are already 0 counts as dead and is never chosen.
        Ship(0, 150, 100, 90).GetComponent<ShipScript>().lives = 0;
        Dc.OpenCloseMenu(); // menu: pause
        Game.Frames(100);
        Assert.Equal(0, Count("raceta(Clone)"));
        Dc.OpenCloseMenu();
        Game.Frames(52);
        // The first automatic launch goes to the cruiser and the next one, 50 frames later, to the
        // support ship, because a ship already being chased is skipped.
        Assert.True(Rac.UseCel(cruiser) && !Rac.UseCel(support));
        Game.Frames(50);
        Assert.True(Rac.UseCel(support));
        Dc.OpenCloseMenu();
        Vector3 was = Game.Obj("raceta(Clone)").transform.position;
        Game.Frames(20);
        // While the menu is open the rocket's position stays exactly the same, so the pause stops
        // rocket flight as well as launching.
        Assert.Equal(was, Game.Obj("raceta(Clone)").transform.position);
        Dc.OpenCloseMenu();
        Game.Frames(250);
        Assert.Equal(0, Lives(cruiser) + Lives(support));
        // Score is 700 for the cruiser plus 450 for the support ship, and two rockets leave 10 of
        // 12.
        Assert.Equal(700 + 450, Dc.score);
        Assert.Equal(10, Rac.freeCauntBullet);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LandingBoatStopsAndLandsCarriersThatDriveAndFire()
    {
        Game.Load(1, ("Raketnica", 1));
        Game.Frames(1);
        // Heading 90 from x = -60 takes the boat along +x; it stops near x = 0, its closest
        // approach.
        Transform boat = Ship(2, -60, 80, 90);
        var s3 = boat.GetComponent<Ship3Script>();
        BTRScript[] btrs = { boat.Find("BTR1").GetComponent<BTRScript>(), boat.Find("BTR2").GetComponent<BTRScript>() };
        Game.Frames(1);
        Assert.Equal(1, Dc.groupRadar.childCount); // radar mini
        Game.Frames(160);
        Assert.True(s3.stop);
        Assert.InRange(boat.position.x, -1, 1); // closest approach
        Game.Frames(600);
        // Landing unparents both carriers from the boat, so later damage to the boat no longer
        // reaches them.
        Assert.All(btrs, b => Assert.Null(b.transform.parent)); // landed
        Game.Frames(3000);
        Assert.All(btrs, b => Assert.True(Vector3.Distance(b.transform.position, Camera.main.transform.position) < 40));
        // The lives text falls from 100% to 99% when a carrier's shell hits the player.
        Assert.Equal("99%", Game.Text("Canvas/lives/Text")); // their shell hit the player
        Rac.SetCel(boat);
        Game.Frames(100);
        Assert.Equal(0, s3.lives);
        Assert.Equal(300, Dc.score);
        Assert.Equal(0, Dc.groupRadar.childCount);
        // Carriers already ashore keep their 50 lives when the boat sinks, unlike carriers still
        // aboard a boat that hits a mine.
        Assert.All(btrs, b => Assert.Equal(50, b.lives));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LandingBoatTakesDamageByGunAndSinksOnMine()
    {
        Game.Load(1, ("mine", 3), ("countKillsLandingShips", 4));
        Game.Frames(1);
        Transform onMine = Ship(2, 250, 80, 180), boat = Ship(2, -100, 150, 90);
        Game.Frames(150); // the first ran onto a water mine
        Assert.Equal(0, onMine.GetComponent<Ship3Script>().lives);
        Assert.Equal("Death", onMine.GetComponent<Animation>().lastPlayed);
        // Mine level 3 puts water mines on the boat's course; the score and counters include only
        // this kill, and an achievement unlocked while not signed in reports no progress.
        Assert.Equal(0, onMine.Find("BTR1").GetComponent<BTRScript>().lives); // carriers aboard sink with it
        Assert.Equal(300, Dc.score);
        Assert.Equal((5, 1, 1), (P("countKillsLandingShips"), P("AddachivKillerLandingShips1stLevel"), P("countTotalKilling")));
        Assert.Empty(Social.reportedProgress);
        // Lives carry over from hit to hit: zenitka 5 per level, cannon 50 per level, so 100 goes
        // to 95, 85, 35 and -65.
        foreach (var (gun, livel, left) in new[] { (1, 1, 95), (1, 2, 85), (2, 1, 35), (2, 2, -65) })
        {
            Hit(boat, gun, livel, 10);
            Assert.Equal(left, boat.GetComponent<Ship3Script>().lives);
        }
        Assert.Equal(600, Dc.score);
        // The two boats are the round's only enemies, so the second kill wins the round and round
        // becomes 1.
        Game.Frames(110); // the last enemy: round won
        Assert.Equal((1, 6), (P("round"), P("countKillsLandingShips")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShipsCountTheirKindAndSmokeByLives()
    {
        Game.Load(1, ("countKillsSupportShips", 4));
        Game.Frames(1);
        Transform support = Ship(1, 0, 500, 90), cruiser = Ship(0, 0, 700, 90);
        bool Smoke(int i) => support.Find("Particle" + i).gameObject.activeSelf;
        // Smoke particle 1, 2 or 3 is active on its own according to remaining lives, each stage
        // switching off the one before.
        Hit(support, 1);
        Assert.True(Lives(support) == 95 && Smoke(1));
        Hit(support, 2);
        Assert.True(!Smoke(1) && Smoke(2));
        Hit(support, 2);
        Assert.True(Smoke(3) && !Smoke(2));
        Assert.Equal(450, Dc.score);
        Assert.Equal(1, P("AddachivKillerSupportShips1stLevel"));
        // A level-2 cannon shell takes 100 lives from the cruiser, just as it does from the
        // landing boat.
        Hit(cruiser, 2, 2);
        Assert.Equal(50, Lives(cruiser));
        cruiser.GetComponent<ShipScript>().lives = 5;
        Hit(cruiser, 1);
        Assert.Equal(450 + 700, Dc.score);
        Assert.Equal((1, 5, 2), (P("countKillsCruisers"), P("countKillsSupportShips"), P("countTotalKilling")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlanesTakeDamageByGunAndFallWhenKilled()
    {
        // 499 storm trooper kills with level 1 already unlocked means the next kill reaches 500
        // and unlocks level 3.
        Game.Load(1, ("countKillsStormTroopers", 499), ("AddachivKillerStormTroopers1stLevel", 1));
        Game.Frames(1);
        Transform group = Object.Instantiate(Dc.GroupBomber);
        group.position = new Vector3(0, 150, 900);
        Game.Frames(1);
        var bombers = Enumerable.Range(0, 3).Select(i => group.GetChild(i).GetComponent<BomberScript>()).ToArray();
        // Rows are (bomber, gun, level, lives left) and carry over per bomber; each killed bomber
        // adds 1000 to the score whatever gun killed it.
        foreach (var (b, gun, livel, left) in new[] { (0, 4, 1, 20), (0, 4, 2, 0), (1, 1, 2, 10), (1, 1, 1, 0), (2, 2, 1, -20) })
        {
            Hit(bombers[b].transform, gun, livel);
            Assert.Equal(left, bombers[b].lives);
        }
        // Only the zenitka and cannon kills are counted; the auto zenitka kill adds score but no
        // count.
        Assert.Equal(2, P("countKillsBombers")); // auto zenitka kills are not counted
        Assert.Equal(3000, Dc.score);
        float y = bombers[0].transform.position.y;
        Game.Frames(10);
        Assert.True(bombers[0].transform.position.y < y); // falls
        // Storm trooper: level 3 at 500 kills with level 1 queued, gun 1 and 2
        foreach (int gun in new[] { 1, 2 })
        {
            // The flag is cleared before each plane, so each gun's kill has to set it again.
            PlayerPrefs.SetInt("AddachivKillerStormTroopers3stLevel", 0);
            Transform sh = Object.Instantiate(Dc.prefShturmovik);
            sh.position = new Vector3(0, 120, 500);
            Game.Frames(1);
            Hit(sh, gun, 2);
            Assert.True(sh.GetComponent<ShturmovikScript>().lives <= 0 && sh.GetComponent<Rigidbody>().useGravity);
            Assert.Equal(1, P("AddachivKillerStormTroopers3stLevel"));
        }
        Assert.Equal(3000 + 2 * 500, Dc.score);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CarriersTakeDamageByGunAndSinkOnLandMines()
    {
        Game.Load(1, ("mine", 1));
        Game.Frames(1);
        BTRScript Carrier(Vector3 at)
        {
            // A carrier is cloned from the landing boat prefab on its own, without a boat; mine 1
            // lays the land minefield used below.
            Transform c = Object.Instantiate(Dc.listShips[2].Find("BTR1"));
            c.position = at;
            return c.GetComponent<BTRScript>();
        }
        BTRScript shot = Carrier(new Vector3(100, 0, 100)), mined = Carrier(Game.Obj("MinePole1/Mine0").transform.position);
        Game.Frames(1);
        Assert.True(mined.lives == 0 && mined.transform.Find("Particle").gameObject.activeSelf);
        // Carrier lives go 50, 40, 15, -10: zenitka 10, RPG 25 and cannon 25 at level 1; the kill
        // scores 500.
        foreach (var (gun, left) in new[] { (1, 40), (3, 15), (2, -10) })
        {
            Hit(shot.transform, gun);
            Assert.Equal(left, shot.lives);
        }
        Assert.Equal("Death", shot.GetComponent<Animation>().lastPlayed);
        Assert.Equal(500, Dc.score);
        Assert.Equal(1, P("countKillsBTR"));
        Assert.Empty(Engine.Errors);
    }
}
