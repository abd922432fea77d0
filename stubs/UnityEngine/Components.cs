// Engine stand-in: state-only components (no rendering, no sound) and the device calls that print a line.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;
        public static Camera main => Engine.objects
            .Where(o => o.tag == "MainCamera" && o.inScene && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour { public float intensity = 1; }
    public class Skybox : Behaviour { public Material material; }
    public class Renderer : Component { public bool enabled = true; }
    public class TrailRenderer : Renderer { }
    public class TextMesh : Component { public string text = ""; }

    public class Animation : Behaviour
    {
        public string lastPlayed;
        public bool Play(string animation)
        {
            lastPlayed = animation;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }
}
