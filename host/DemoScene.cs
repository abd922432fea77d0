// Scene 4, the demo: DemoScript (NomerSceni from the start command), its black panel, cube and logo; a ship and
// two bombers aimed (cel) at MyBodyDemoScript's body, the idle auto zenitka, and a shooting target on the body.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void Demo()
    {
        Effects();
        Transform shipBullet = Shot("shipBullet", "shipBullet", 0.025f, true, 0.5f, 8);
        Transform bomb = Shot("Bomb", "airBullet", 1, true, 1, 10);
        Transform autoBullet = Shot("AutoZenitkaBullet", "myBullet", 0.02f, false, 0.5f, 0, 4);
        MainCamera("MainCamera", 0, 12, -5);
        Transform canvas = Obj("Canvas").transform;

        var demo = Add<DemoScript>(Obj("Demo"));
        demo.NomerSceni = DemoNumber;
        demo.blackPanel = Obj("BlackPanel", canvas, typeof(Image), typeof(Animation)).transform;
        demo.cube = Obj("Cube").Off();
        demo.logo = Obj("Logo", canvas, typeof(Image), typeof(Animation));

        GameObject body = Obj("MyBody").At(0, 11, 0).Sphere(3, true, 1, true);
        var my = Add<MyBodyDemoScript>(body);
        my.prefExplosion = explosion;
        my.prefSoundBomb = soundBomb;
        my.canvas = canvas;
        Add<testStrelby>(Obj("Target").At(0, 11, 0).Sphere(6, false)); // round the body: shots log "Target"

        // The auto zenitka looks for tag "bomber" with a BomberScript: the demo's bombers are left untagged.
        AutoZenitka<AutoZenitkaDemoScript>(autoBullet);

        for (int i = 1; i <= 2; i++)
        {
            GameObject b = Obj("Bomber" + i).At(i == 1 ? 0 : 20, 150, -500 - 20 * i).Sphere(8, true, 1);
            Add<Animation>(b);
            Obj("bomber/Particle1", b.transform, typeof(ParticleSystem)).Off();
            Obj("bomber/Particle2", b.transform, typeof(ParticleSystem)).Off();
            var s = Add<BomberScriptDemo>(b);
            s.lives = 30;
            s.speed = 30;
            s.prefExplosion = explosion;
            s.prefBulletBomber = bomb;
            s.cel = body.transform;
        }

        GameObject ship = Obj("Ship").At(80, 0, 450, 0, 180).Sphere(15, true);
        Add<Animation>(ship);
        for (int i = 1; i <= 3; i++) Obj("Particle" + i, ship.transform, typeof(ParticleSystem)).Off();
        var sh = Add<ShipScriptDemo>(ship);
        sh.listOrudiy = Enumerable.Range(1, 2).Select(i => Obj("Orudie" + i, ship.transform).At(0, 6, 8 - 16 * (i - 1)).transform).ToList();
        foreach (Transform o in sh.listOrudiy) Obj("Particle", o, typeof(ParticleSystem));
        sh.cel = body.transform;
        sh.speed = 15;
        sh.lives = 150;
        sh.prefBulletPushki = shipBullet;
        sh.prefExplosion = explosion;
        sh.prefBigExplosion = bigExplosion;
    }
}
