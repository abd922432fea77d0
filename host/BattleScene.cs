// Scene 1, the battle: the camera with the guns' scripts, MyBody, the Canvas, the four guns, radar, water,
// light, mine fields, the auto zenitka, the rocket launcher, ads, and the prefabs of ships, planes and shots.
// Geometry: the island's guns stand near (0, 10, 0) facing +Z; MyBody's trigger (radius 5) covers their
// camera points; ships sail on y = 0, planes fly at 120-150.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Shared by every scene builder: Effects fills these three prefabs. Shot and the ship, plane
    /// and body wiring read them, so Effects must run first or the scripts get null prefabs.
    /// </summary>
    static Transform explosion, bigExplosion, soundBomb;

    /// <summary>
    /// Each effect is a prefab built by Effect with a ForeSecondLives timer and one component. The
    /// explosion and the bomb sound get 2 seconds and the big explosion gets 3.
    /// </summary>
    static void Effects()
    {
        explosion = Effect("Explosion", 2, typeof(ParticleSystem));
        bigExplosion = Effect("BigExplosion", 3, typeof(ParticleSystem));
        soundBomb = Effect("SoundBomb", 2, typeof(AudioSource));
    }

    // A shot: Rigidbody (speed = force * 0.02 / mass), solid sphere; enemy shots expire after life seconds;
    // the player's carry BulletScript (gun 1 and 4 with a "Tracer" child and a TrailRenderer).
    static Transform Shot(string name, string tag, float mass, bool gravity, float radius, int life, int gun = 0) => Prefab(name, tag, g =>
    {
        // Every call here passes a mass above zero, so Sphere always adds a non-kinematic
        // Rigidbody. The collider is solid, and gravity is on only where the caller asks for it
        // (enemy shells and the bomb).
        g.Sphere(radius, false, mass, false, gravity);
        // A life of 0 adds no timer. All player shots pass 0.
        if (life > 0) Add<ForeSecondLives>(g).maxTime = life;
        // A gun index of 0, the default, marks an enemy shot, which gets no BulletScript.
        if (gun == 0) return;
        var b = Add<BulletScript>(g);
        b.indexGun = gun;
        b.prefExplosion = explosion;
        b.prefSoundBomb = soundBomb;
        // Only guns 1 and 4 (zenitka and auto zenitka) go on to get the trail and tracer. Guns 2
        // and 3 stop here.
        if (gun != 1 && gun != 4) return;
        Add<TrailRenderer>(g);
        Obj("Tracer", g.transform).Off();
    });

    // Zenitka turret: Bashnya/Box007/Box001|Box002 with the barrels (Cylinder, Stvol) and bullet points whose
    // forward points back along the barrel (the scripts shoot forward * -400); "Smoke" particles at each point.
    static Transform Turret(Transform parent, Vector3 pointTurn)
    {
        // Obj reuses a child that already has the name, so calling Turret twice on one parent
        // builds on the same Bashnya.
        Transform bashnya = Obj("Bashnya", parent).transform;
        for (int i = 1; i <= 2; i++)
        {
            // The first pass creates Box007 and Box001 at x = +0.5. The second pass finds Box007
            // and adds Box002 at x = -0.5. The zenitka scripts take Box001 as rightStvol and
            // Box002 as liftStvol.
            GameObject box = Obj($"Box007/Box00{i}", bashnya, typeof(Animation)).At(i == 1 ? 0.5f : -0.5f, 0, 0);
            Obj(i == 1 ? "Cylinder002" : "Cylinder001", box.transform);
            Obj("Stvol", box.transform).Off();
            // The ParticleSystem goes on Smoke, the last part of the path. PointBullet is made as
            // its bare parent and is turned on the next line.
            Obj("PointBullet/Smoke", box.transform, typeof(ParticleSystem));
            // pointTurn is zero for the island zenitka and (6, 180, 0) for the auto zenitka.
            box.transform.Find("PointBullet").localRotation = Quaternion.Euler(pointTurn);
        }
        return bashnya;
    }

    /// <summary>
    /// Builds scene 1. Effects and shot prefabs come first because the ship and plane prefabs
    /// capture them. The Canvas comes before the guns because the zenitka script takes canvas
    /// objects.
    /// </summary>
    static void Battle()
    {
        Effects();
        // PanelPopali is the hit panel handed to MyBodyScript: an Animation with a one-second
        // timer.
        Transform panelPopali = Effect("PanelPopali", 1, typeof(Animation));
        // This one error panel prefab is shared by AchivmentsScript, MyBodyScript, MainAdsScript
        // and DefenderController.
        Transform panelError = ErrorPanel();
        // The radar marks: Image-only prefabs given as prefMini to ships and planes.
        Transform miniShip = Prefab("MiniShip", "Untagged", g => Add<Image>(g));
        Transform miniAir = Prefab("MiniAir", "Untagged", g => Add<Image>(g));

        Transform shipBullet = Shot("shipBullet", "shipBullet", 0.025f, true, 0.5f, 8);  // 120-240 m/s, falls
        Transform btrBullet = Shot("btrBullet", "btrBullet", 0.05f, true, 0.5f, 8);      // 56-182 m/s, falls
        // Bombers carry this bomb prefab. The Shturmovik's bomb aboard gets the same "airBullet"
        // tag.
        Transform bomb = Shot("Bomb", "airBullet", 1, true, 1, 10);                      // falls
        // Player shots share the "myBullet" tag, fly without gravity and have no timer. The last
        // argument becomes BulletScript.indexGun and decides whether a trail is added.
        Transform zenBullet = Shot("ZenitkaBullet", "myBullet", 0.02f, false, 0.5f, 0, 1); // 400 m/s
        Transform pushBullet = Shot("PushkaBullet", "myBullet", 0.05f, false, 0.5f, 0, 2); // 320 m/s
        Transform rpgBullet = Shot("RPGBullet", "myBullet", 0.1f, false, 0.7f, 0, 3);      // 120 m/s, 3 s
        Transform autoBullet = Shot("AutoZenitkaBullet", "myBullet", 0.02f, false, 0.5f, 0, 4);
        // Unlike the shots, the rocket is a trigger of radius 3 with a kinematic Rigidbody. It is
        // handed to RacetnicaScript as prefRaceta.
        Transform raceta = Prefab("raceta", "raceta", g =>
        {
            g.Sphere(3, true, 1, true);
            Add<RacetnicaBulletScript>(g);
        });

        // Ships (ShipScript): cruiser "Ship" with two guns, support ship "Ship2" with one.
        Transform ShipPrefab(string name, int guns, int lives, int speed) => Prefab(name, name, g =>
        {
            // The ship's tag equals its name ("Ship" or "Ship2"). With mass left at 0 it gets a
            // trigger collider but no Rigidbody.
            g.Sphere(15, true);
            Add<Animation>(g);
            for (int i = 1; i <= 3; i++) Obj("Particle" + i, g.transform, typeof(ParticleSystem)).Off();
            var s = Add<ShipScript>(g);
            // Each Orudie gets a Particle child with the ParticleSystem. Taking .parent stores the
            // gun mounts themselves, in order 1 to guns.
            s.listOrudiy = Enumerable.Range(1, guns).Select(i =>
                Obj("Orudie" + i + "/Particle", g.transform, typeof(ParticleSystem)).transform.parent).ToList();
            // Worked example: i = 0 gives z = 8 and i = 1 gives z = -8, so two guns stand 16 apart
            // fore and aft at height 6. A one-gun ship only gets z = 8.
            for (int i = 0; i < guns; i++) s.listOrudiy[i].localPosition = new Vector3(0, 6, 8 - 16 * i);
            s.lives = lives;
            s.speed = speed;
            s.prefBulletPushki = shipBullet;
            s.prefExplosion = explosion;
            s.prefBigExplosion = bigExplosion;
            s.prefMini = miniShip;
        });
        // Landing boat (Ship3Script) with two armoured carriers (BTRScript).
        Transform landing = Prefab("Ship3", "Ship3", g =>
        {
            // The landing boat gets a trigger of radius 12 and no Rigidbody.
            g.Sphere(12, true);
            Add<Animation>(g);
            var s = Add<Ship3Script>(g);
            s.speed = 20;
            s.lives = 100;
            s.prefExplosion = explosion;
            s.prefBigExplosion = bigExplosion;
            s.prefMini = miniShip;
            for (int i = 1; i <= 2; i++)
            {
                // BTR1 sits at z = 4 and BTR2 at z = -4, both 2 above the deck. Each is a trigger
                // of radius 3 with no Rigidbody, tagged "btr" after the collider is added.
                GameObject btr = Obj("BTR" + i, g.transform).At(0, 2, i == 1 ? 4 : -4).Sphere(3, true);
                btr.tag = "btr";
                Add<Animation>(btr);
                Obj("Particle", btr.transform, typeof(ParticleSystem)).Off();
                var b = Add<BTRScript>(btr);
                b.lives = 50;
                b.prefExplosion = explosion;
                b.prefBigExplosion = bigExplosion;
                b.prefBulletBTR = btrBullet;
                // The gun mount is 1.5 up, and PointFire is 1.5 along the mount's +Z, so turning
                // the mount carries the fire point with it.
                b.orudie = Obj("Orudie", btr.transform).At(0, 1.5f, 0).transform;
                b.pointFire = Obj("PointFire", b.orudie).At(0, 0, 1.5f).transform;
            }
        });
        // Bombers (BomberScript) in a V of three; attack plane (ShturmovikScript) with its bomb aboard.
        Transform groupBomber = Prefab("GroupBomber", "Untagged", g =>
        {
            for (int i = 0; i < 3; i++)
            {
                // Worked example: Bomber1 leads at (0, 0, 0), Bomber2 is at (-25, 0, -20) and
                // Bomber3 at (25, 0, -20), so the V opens backwards from the leader along -Z.
                GameObject b = Obj("Bomber" + (i + 1), g.transform).At(i == 0 ? 0 : i == 1 ? -25 : 25, 0, i == 0 ? 0 : -20);
                b.tag = "bomber";
                // A trigger of radius 8 with a non-kinematic Rigidbody of mass 1 and no gravity.
                b.Sphere(8, true, 1);
                Add<Animation>(b);
                Obj("bomber/Particle1", b.transform, typeof(ParticleSystem)).Off();
                Obj("bomber/Particle2", b.transform, typeof(ParticleSystem)).Off();
                Obj("pointFire", b.transform);
                var s = Add<BomberScript>(b);
                s.lives = 30;
                s.speed = 30;
                s.prefExplosion = explosion;
                s.prefBulletBomber = bomb;
                s.prefMini = miniAir;
            }
        });
        Transform shturmovik = Prefab("Shturmovik", "Shturmovik", g =>
        {
            g.Sphere(6, true, 1);
            Add<Animation>(g);
            Obj("shturm/Particle1", g.transform, typeof(ParticleSystem)).Off();
            Obj("shturm/Particle2", g.transform, typeof(ParticleSystem)).Off();
            Obj("pointFire", g.transform);
            // This bomb is a kinematic, gravity-enabled child of the Shturmovik prefab itself,
            // with its own 60-second timer. It is not a separate prefab like the bombers' Bomb.
            GameObject bombAboard = Obj("Bomb", g.transform).At(0, -1, 0).Sphere(1, false, 0.1f, true, true); // 60 m/s when dropped
            bombAboard.tag = "airBullet";
            Add<ForeSecondLives>(bombAboard).maxTime = 60;
            var s = Add<ShturmovikScript>(g);
            s.lives = 20;
            s.speed = 40;
            s.prefExplosion = explosion;
            s.prefBulletBomber = bombAboard.transform;
            s.prefMini = miniAir;
        });

        // The Canvas and every path the scripts look up.
        Transform canvas = Obj("Canvas").transform;
        // C finds or makes a path under the canvas and adds any missing components to its last
        // object. Calling it again on the same path returns the object already made. T does the
        // same with a Text.
        Transform C(string path, params Type[] t) => Obj(path, canvas, t).transform;
        Text T(string path) => Add<Text>(path, canvas);
        // The Text labels under button paths create the buttons' objects early. Obj adds
        // components to existing objects, so the Image and Button added next still land on them.
        foreach (string p in new[] { "GroupPopal/Text", "PanelNext/ButtonMenu/Text", "PanelNext/ButtonAngar/Text",
            "PanelNext/ButtonNext/Text", "PanelNext/Ship_1/Text", "PanelNext/Ship_2/Text", "PanelNext/Ship_3/Text",
            "PanelNext/Air_01/Text", "PanelNext/Air_02/Text", "PanelNext/ThisRound", "PanelNext/roundMoney",
            "GameOver/TextGameOwer", "GameOver/Button/time", "Menu/Reload/Text", "Menu/MainMenu/Text", "Menu/Raiting/Text",
            "Menu/Achivment/Text", "Menu/Exit/Text", "GroupSettings/Text", "GroupSettings/TextSound",
            "GroupSettings/TextSensitiv", "GroupSettings/TogglePopadanie/Label", "GroupSettings/ToggleFire/Label",
            "GroupSettings/ToggleUseJoystick/Label", "ValueKit", "ValueMoney", "Patrons/ZenitkaGroup/Value",
            "Patrons/PushkaGroup/Value", "Patrons/RPGGroup/Value", "lives/Text" })
            T(p);
        // Each of these gets both an Image and a Button.
        foreach (string p in new[] { "ButtonZenitka", "ButtonPushka_contur/ButtonPushka", "ButtonRPG", "ButtonRacetnica",
            "GameOver/Button", "Button", "DoublSpeed", "PanelNext/ButtonNext", "PanelNext/ButtonMenu", "PanelNext/ButtonAngar" })
            C(p, typeof(Image), typeof(Button));
        // The parent of ButtonPushka was made bare by the path above, and this call gives it its
        // Image. DefenderController gets it as buttonPushka_contur.
        C("ButtonPushka_contur", typeof(Image));
        // C with no components returns the ButtonRacetnica already built with a Button, which
        // starts non-interactable.
        C("ButtonRacetnica").GetComponent<Button>().interactable = false;
        C("DoublSpeed", typeof(Outline)).GetComponent<Outline>().enabled = false;
        // The "lives" slider is the parent of the "lives/Text" label made above.
        foreach (string p in new[] { "lives", "GroupSettings/SliderSound", "GroupSettings/SliderSensitiv" })
            C(p, typeof(Slider));
        foreach (string p in new[] { "GroupSettings/TogglePopadanie", "GroupSettings/ToggleFire", "GroupSettings/ToggleUseJoystick" })
            C(p, typeof(Toggle));
        C("GroupSettings/ImageSound", typeof(Image));
        T("NumberRound").gameObject.AddComponent<Animation>();
        C("GroupPopali");
        // These panels are switched off after their children exist. The children stay activeSelf
        // but are inactive in the hierarchy.
        foreach (string p in new[] { "PanelNext", "GameOver", "Menu", "GroupSettings", "NumberRound", "SensitiveJoystick",
            "SensitivePanel", "PanelURL" })
            C(p).gameObject.Off();
        // The loading panel starts off and is shared by MainAdsScript and DefenderController. Its
        // Text is still added below, since lookups by path also reach inactive children.
        GameObject panelLoad = C("PanelLoad", typeof(Animation)).gameObject.Off();
        T("PanelLoad/Text");
        // The sight order is zenitka, cannon, RPG, launcher, and the DefenderController wiring
        // below indexes it the same way.
        var sights = new[] { "MushkaZenitka", "MushkaPushka", "MushkaRPG", "MushkaRacetnica" }.Select(p => C(p, typeof(Image))).ToArray();
        foreach (Transform s in sights) s.gameObject.Off();
        C("MushkaRacetnica/OK", typeof(Image)).gameObject.Off();
        C("MushkaRacetnica/NO", typeof(Image)).gameObject.Off();

        // The guns: Global turns about Y, Bashnya about X (DefenderController's limits), all facing +Z.
        GameObject Gun(string name, float x, float z) => Obj(name, null, typeof(AudioSource)).At(x, 10, z);
        // Of the four guns, only the cannon (pushka) starts active. The zenitka is at x = -2, the
        // RPG at x = 2 and the launcher at z = -2.
        GameObject zenitka = Gun("zenitka", -2, 0).Off(), pushka = Gun("pushka", 0, 0), rpg = Gun("RPG", 2, 0).Off(),
            racetnica = Gun("racetnica", 0, -2).Off();
        // The Base turns the zenitka turret 180° about Y, and its PointCamera turns another 180°.
        // The camera therefore faces +Z, while the bullet points (pointTurn zero) face -Z, back
        // along the barrels.
        Transform zenBashnya = Turret(Obj("Base", zenitka.transform).At(0, 0, 0, 0, 180).transform, Vector3.zero);
        Transform zenCamera = Obj("PointCamera", zenBashnya).At(0, 0, 0, 0, 180).transform;
        // The cannon's Base/Bashnya is tilted 86° about X. The next line finds that same Base and
        // turns it 180° about Y; since At acts on the path's last object, the Base needs its own
        // call.
        Transform pushBashnya = Obj("Base/Bashnya", pushka.transform, typeof(Animation)).At(0, 0, 0, 86).transform;
        Obj("Base", pushka.transform).At(0, 0, 0, 0, 180);
        Obj("Stvol_1", pushBashnya);
        Obj("Stvol_2", pushBashnya).Off();
        // The camera point and the bullet point share the rotation (86, 180, 0) in Bashnya space,
        // so they face the same way.
        Transform pushCamera = Obj("PointCamera", pushBashnya).At(0, 0, 0, 86, 180).transform;
        Transform pushPoint = Obj("PointBullet/Smoke", pushBashnya, typeof(ParticleSystem)).transform.parent;
        pushPoint.localRotation = Quaternion.Euler(86, 180, 0);
        Transform rpgBashnya = Obj("Bashnya", rpg.transform).transform;
        Transform rpgCamera = Obj("PointCamera", rpgBashnya).transform;
        Transform rpgPoint = Obj("PointBullet/Smoke", rpgBashnya, typeof(ParticleSystem)).transform.parent;
        // The launcher has no camera point, so DefenderController gets no racetnicaPointCamera.
        Transform racBashnya = Obj("Bashnya", racetnica.transform).transform;

        // The main camera, under the cannon's camera point (DefenderController moves it from gun to gun).
        Camera camera = MainCamera("MainCamera", 0, 0, 0);
        // Reparenting with worldPositionStays false places the camera exactly on the cannon's
        // camera point, the one gun active at the start.
        camera.transform.SetParent(pushCamera, false);
        GameObject cam = camera.gameObject;
        // The same material is read back into dc.DefaultSkyBox, and NightSkyBox is its
        // counterpart.
        cam.AddComponent<Skybox>().material = Mat("DefaultSkyBox");
        // The controller and the three gun scripts all live on the camera object. Add returns an
        // existing component rather than adding a second one.
        var dc = Add<DefenderController>(cam);
        var zen = Add<ZenikaScript>(cam);
        var push = Add<PushkaScript>(cam);
        var rpgScript = Add<RPGScript>(cam);
        Add<AchivmentsScript>(cam).prefPanelError = panelError;

        zen.GlobalObject = zenitka;
        zen.rightStvol = zenBashnya.Find("Box007/Box001");
        zen.liftStvol = zenBashnya.Find("Box007/Box002");
        zen.pointBulletRight = zen.rightStvol.Find("PointBullet");
        zen.pointBulletLeft = zen.liftStvol.Find("PointBullet");
        zen.prefBulletZenitki = zenBullet;
        zen.indikatorFire = C("IndikatorFire", typeof(Image));
        zen.zenitkaTerm = Add<Image>("ZenitkaTerm", canvas);
        push.GlobalObject = pushka;
        push.stvol = pushBashnya;
        push.pointBullet = pushPoint;
        push.prefBulletPushki = pushBullet;
        rpgScript.GlobalObject = rpg;
        rpgScript.pointBullet = rpgPoint;
        rpgScript.prefBulletRPG = rpgBullet;

        // Auto zenitka (AutoZenitkaScript) and the rocket launcher (RacetnicaScript): bought in the shop.
        GameObject auto = AutoZenitka<AutoZenitkaScript>(autoBullet).Off();
        // The launcher's root starts off at (-15, 8, -10). DefenderController gets both its
        // GameObject and its Transform.
        GameObject launcher = Obj("Raketnica").At(-15, 8, -10).Off();
        var rac = Add<RacetnicaScript>(launcher);
        // The fire point is 2 up and tilted -30° about X.
        rac.pointFire = Obj("PointFire", launcher.transform).At(0, 2, 0, -30).transform;
        rac.prefRaceta = raceta;

        // Mine fields: land mines on rings round the island (the carriers' way), water mines farther out.
        GameObject Field(string name, int count, float radius, float turn, string tag, float size, bool trigger)
        {
            GameObject field = Obj(name).Off();
            for (int i = 0; i < count; i++)
            {
                // Worked example: with count 24 and turn 0 the mines sit at 0°, 15°, 30° and so
                // on. With turn 0.5 they sit at 7.5°, 22.5° and so on, so MinePole2's ring at 200
                // falls between MinePole1's mines at 220.
                float a = (i + turn) * 2 * (float)Math.PI / count;
                // Each mine is at local y = 0 with a kinematic Rigidbody of mass 1. Whether it is
                // a trigger comes from the caller.
                GameObject m = Obj("Mine" + i, field.transform).At(radius * (float)Math.Cos(a), 0, radius * (float)Math.Sin(a)).Sphere(size, trigger, 1, true);
                m.tag = tag;
            }
            return field;
        }

        // MyBody is a kinematic trigger of radius 5 at (0, 10, -0.5).
        GameObject body = Obj("MyBody").At(0, 10, -0.5f).Sphere(5, true, 1, true);
        var my = Add<MyBodyScript>(body);
        var ads = Add<MainAdsScript>(Obj("Ads"));
        ads.prefPanelError = panelError;
        ads.panelLoad = panelLoad;
        my.prefExplosion = explosion;
        my.canvas = canvas;
        my.prefPanelPopali = panelPopali;
        my.prefSoundBomb = soundBomb;
        my.prefPanelError = panelError;
        // Sprites Pagon1 to Pagon25, in that order.
        my.listPagon = Enumerable.Range(1, 25).Select(i => Art("Pagon" + i)).ToList();
        my.leftPagon = Add<Image>("Pagon/Left", canvas);
        my.rightPagon = Add<Image>("Pagon/Right", canvas);
        my.adsScript = ads;

        dc.mainCameraTransform = cam.transform;
        dc.globalLight = Obj("Light", null, typeof(Light)).transform;
        dc.globalLight.GetComponent<Light>().intensity = 1;
        dc.dayWater = Obj("WaterDay");
        // Day water starts active and night water starts off.
        dc.nightWater = Obj("WaterNight").Off();
        dc.canvas = canvas;
        dc.panelURLGoogle = C("PanelURL").gameObject;
        dc.textPanelURL = T("PanelURL/Text");
        dc.textPanelURLok = T("PanelURL/ButtonOk/Text");
        dc.textPanelURLno = T("PanelURL/ButtonNo/Text");
        dc.textRate = T("PanelURL/TextRate");
        dc.textButtonRate = T("PanelURL/ButtonRate/Text");
        dc.radar = C("RadarParent/Radar", typeof(Image));
        dc.groupRadar = C("RadarParent/Radar/GroupRadar");
        dc.textScore = T("Score");
        dc.zenitkaGlobal = zenitka.transform;
        dc.zenitkaBashnya = zenBashnya;
        dc.zenitkaPointCamera = zenCamera;
        dc.zenitkaMushka = sights[0];
        dc.pushkaGlobal = pushka.transform;
        dc.pushkaBashnya = pushBashnya;
        dc.pushkaPointCamera = pushCamera;
        dc.pushkaMushka = sights[1];
        dc.rPGGlobal = rpg.transform;
        dc.rPGBashnya = rpgBashnya;
        dc.rPGPointCamera = rpgCamera;
        dc.rPGMushka = sights[2];
        dc.racetnicaGlobal = racetnica.transform;
        dc.racetnicaBashnya = racBashnya;
        dc.racetnicaMushka = sights[3];
        dc.prefRacetnica = launcher.transform;
        dc.prefRaketnica = launcher;
        // DopRacket1 to DopRacket4 are inactive children of the launcher.
        dc.listDopRacket = Enumerable.Range(1, 4).Select(i => Obj("DopRacket" + i, launcher.transform).Off()).ToList();
        dc.prefAutoZenitka = auto;
        dc.autoZenitkaBashnya = auto.transform;
        dc.buttonPushka_contur = C("ButtonPushka_contur");
        // An empty root named "Ships", given to the controller as GroupShip.
        dc.GroupShip = Obj("Ships").transform;
        dc.GroupBomber = groupBomber;
        dc.prefShturmovik = shturmovik;
        // The two land rings are solid mines tagged "mine" of size 10. The water ring has 12
        // trigger mines of size 20 at radius 250.
        dc.minePole = Field("MinePole1", 24, 220, 0, "mine", 10, false);
        dc.minePole2 = Field("MinePole2", 24, 200, 0.5f, "mine", 10, false);
        dc.minePole3 = Field("WaterMines", 12, 250, 0, "WaterMine", 20, true);
        dc.spriteZenitka = Art("zenitka");
        dc.spriteZenitkaA = Art("zenitka_active");
        dc.spritePushka = Art("pushka");
        dc.spritePushkaA = Art("pushka_active");
        dc.spriteRPG = Art("rpg");
        dc.spriteRPGA = Art("rpg_active");
        dc.spriteRaketnica = Art("raketnica");
        dc.spriteRaketnicaA = Art("raketnica_active");
        dc.OnSound = Art("sound_on");
        dc.OffSound = Art("sound_off");
        dc.shop = C("PanelNext/ButtonAngar");
        dc.prefPanelError = panelError;
        dc.DefaultSkyBox = cam.GetComponent<Skybox>().material;
        dc.nightSkyBox = Mat("NightSkyBox");
        // The order is cruiser (2 guns, 150 lives, speed 15), support ship (1 gun, 100 lives,
        // speed 20), then the landing boat.
        dc.listShips = new List<Transform> { ShipPrefab("Ship", 2, 150, 15), ShipPrefab("Ship2", 1, 100, 20), landing };
        dc.panelLoad = panelLoad;
        // GroupPopal already exists from the label path above, and here it gains an Animation.
        dc.textPopal = C("GroupPopal", typeof(Animation)).gameObject;
        dc.valuePopal = T("GroupPopal/Value");

        // The settings' sliders and toggles call DefenderController as their onValueChanged events do.
        void Wire(string path, Action<Transform> handler) { Transform t = canvas.Find(path); OnChange[t.gameObject] = () => handler(t); }
        Wire("GroupSettings/SliderSound", dc.SetSound);
        Wire("GroupSettings/SliderSensitiv", dc.SetSensitive);
        Wire("GroupSettings/TogglePopadanie", dc.SetToglePopadanie);
        Wire("GroupSettings/ToggleFire", dc.SetTogleFire);
        Wire("GroupSettings/ToggleUseJoystick", dc.SetTogleUseJoystick);
    }
}
