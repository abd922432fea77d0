// Engine stand-in: Unity's UI components, state only (what the scripts set is kept, nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : Behaviour { public bool interactable = true; }
    public class Slider : Behaviour { public float value; }
    public class Toggle : Behaviour { public bool isOn; }
    public class Outline : Behaviour { }
}
