// Test helpers: the scenes as the host builds them, PlayerPrefs in a file of the test's own, frames.
using System;
using System.IO;
using CnControls;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "playerprefs-tests-" + Environment.ProcessId + ".txt");

    // Загрузка сцены с чистыми PlayerPrefs (пары ключ-значение), без входа в Play Games и без рекламы.
    public static void Load(int scene, params (string key, int value)[] prefs)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Social.Reset();
        AppodealAds.Unity.Api.Appodeal.Reset();
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        CnInputManager.SetButton("Fire", false);
        UnityEngine.Random.InitState(1);
        Engine.BuildScene = Scenes.Build;
        Engine.Reset();
        Engine.LoadScene(scene);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    public static GameObject Obj(string path) => Engine.Find(path) ?? throw new Exception("no object " + path);
    public static T Get<T>(string path) => Obj(path).GetComponent<T>();
    public static string Text(string path) => Get<UnityEngine.UI.Text>(path).text;
}
