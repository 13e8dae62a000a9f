// Stand-in for Unity's UI, event system, scene management and networking namespaces, as far as the scripts use them.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Scrollbar : Behaviour
    {
        public float size, value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public EventSystem() => current = this;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    // Only named by the scripts' using directives.
    public static class SceneManager { }
}

namespace UnityEngine.Networking
{
    // Only named by the scripts' using directives.
    public class UnityWebRequest { }
}
