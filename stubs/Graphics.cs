// Stand-in for the Unity engine: cameras, sound, sprites and renderers. Nothing is drawn; sounds print as "sound: NAME".
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The active camera tagged MainCamera.
        public static Camera main => Engine.mObjects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // An orthographic view: (0, 0) at the bottom left of the screen, (1, 1) at the top right.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Always orthographic and ignores the camera's rotation, whereas Unity applies the
            // camera's full projection.
            float aspect = (float)Screen.width / Screen.height;
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2f * orthographicSize * aspect) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
                Console.WriteLine("sound: " + clip.name);
        }
    }

    // A blank texture: only its size is kept.
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
            return new Sprite { name = texture.name, bounds = new Bounds(center, size) };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }
}
