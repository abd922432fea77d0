// The scenes, built in code: the objects, components and wired fields that the game's scripts expect.
// Art is blank: named Sprites and Materials; sounds are AudioSource components.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    public static int DemoNumber = 1;                                        // DemoScript.NomerSceni of scene 4
    public static readonly Dictionary<GameObject, Action> OnChange = new Dictionary<GameObject, Action>(); // slider/toggle events
    static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();

    public static void Build(int index)
    {
        roots.Clear();
        OnChange.Clear();
        Console.WriteLine($"-- scene {index} loaded");
        switch (index)
        {
            case 0: Menu(); break;
            case 1: Battle(); break;
            case 2: Shop(); break;
            case 3: Ads(); break;
            case 4: Demo(); break;
            default: Console.WriteLine($"no scene {index}"); break;
        }
    }

    // "A/B/C" under parent (from the scene's roots when null), made where missing; components go on the last one.
    static GameObject Obj(string path, Transform parent = null, params Type[] components)
    {
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            Transform t = parent == null ? (roots.TryGetValue(part, out GameObject r) ? r.transform : null) : parent.Find(part);
            if (t == null)
            {
                var made = new GameObject(part);
                if (parent == null) roots[part] = made; else made.transform.SetParent(parent, false);
                t = made.transform;
            }
            parent = t;
            go = t.gameObject;
        }
        foreach (Type c in components) if (go.GetComponent(c) == null) go.AddComponent(c);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
    static T Add<T>(string path, Transform parent) where T : Component => Add<T>(Obj(path, parent));

    // A prefab: built by make, then taken out of the scene (Engine.MakePrefab).
    static Transform Prefab(string name, string tag, Action<GameObject> make)
    {
        var go = new GameObject(name) { tag = tag };
        make(go);
        Engine.MakePrefab(go);
        return go.transform;
    }

    // An effect or sound prefab that removes itself after seconds.
    static Transform Effect(string name, int seconds, params Type[] components) => Prefab(name, "Untagged", g =>
    {
        Add<ForeSecondLives>(g).maxTime = seconds;
        foreach (Type c in components) g.AddComponent(c);
    });

    // A panel "PanelError" with its "Text" and Animation, as DefenderController, MyBodyScript, ShopScript expect.
    static Transform ErrorPanel() => Prefab("PanelError", "Untagged", g =>
    {
        Add<Animation>(g);
        Add<ForeSecondLives>(g).maxTime = 3;
        Add<Text>("Text", g.transform);
    });

    static GameObject At(this GameObject go, float x, float y, float z, float rx = 0, float ry = 0, float rz = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.Euler(rx, ry, rz);
        return go;
    }

    static GameObject Off(this GameObject go) { go.SetActive(false); return go; }

    // Sphere collider (radius in world units), with a Rigidbody when mass > 0.
    static GameObject Sphere(this GameObject go, float radius, bool trigger, float mass = 0, bool kinematic = false, bool gravity = false)
    {
        var c = Add<SphereCollider>(go);
        c.radius = radius;
        c.isTrigger = trigger;
        if (mass > 0)
        {
            var rb = Add<Rigidbody>(go);
            rb.mass = mass;
            rb.isKinematic = kinematic;
            rb.useGravity = gravity;
        }
        return go;
    }

    // The auto zenitka (AutoZenitkaScript, or the demo's AutoZenitkaDemoScript, wired alike) with its turret.
    static GameObject AutoZenitka<T>(Transform bullet) where T : MonoBehaviour
    {
        GameObject auto = Obj("AutoZenitka", null, typeof(AudioSource)).At(12, 10, 6);
        Transform bashnya = Turret(Obj("autoBashnya_2", auto.transform).transform, new Vector3(6, 180, 0));
        dynamic zen = Add<T>(auto);
        zen.GlobalObject = auto.transform;
        zen.zenitkaBashnya = bashnya;
        zen.rightStvol = bashnya.Find("Box007/Box001");
        zen.liftStvol = bashnya.Find("Box007/Box002");
        zen.pointBulletRight = bashnya.Find("Box007/Box001/PointBullet");
        zen.pointBulletLeft = bashnya.Find("Box007/Box002/PointBullet");
        zen.prefBulletZenitki = bullet;
        return auto;
    }

    static Sprite Art(string name) => new Sprite { name = name };
    static Material Mat(string name) => new Material { name = name };

    static Camera MainCamera(string name, float x, float y, float z)
    {
        GameObject cam = Obj(name, null, typeof(Camera)).At(x, y, z);
        cam.tag = "MainCamera";
        return cam.GetComponent<Camera>();
    }

    // 0: the main menu (no script of src/ belongs to it).
    static void Menu()
    {
        MainCamera("MainCamera", 0, 1, -10);
        Add<Text>("Canvas/Title", null).text = "Main menu";
    }

    // 3: the rewarded video: MainAdsScript and its loading panel.
    static void Ads()
    {
        MainCamera("MainCamera", 0, 1, -10);
        var ads = Add<MainAdsScript>(Obj("Ads"));
        ads.prefPanelError = ErrorPanel();
        ads.panelLoad = Obj("Canvas/PanelLoad", null, typeof(Animation));
        Add<Text>("Text", ads.panelLoad.transform).text = "Loading";
    }
}
