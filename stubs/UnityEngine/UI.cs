// Stand-in for the Unity engine's UI and its assets: Canvas, Text, Image, Button and its event,
// Sprite, Texture2D, and Resources.Load from the game's Resources folder. Nothing is drawn; the
// host reads the state off these objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, name = "sprite " + texture.width + "x" + texture.height };
    }

    public static class Resources
    {
        /// <summary>A sprite of that name from the game's Resources folder, or null.</summary>
        public static T Load<T>(string path) where T : Sprite, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new T { name = path } : null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
