// Stand-in for Unity's built-in components and assets: audio, camera, particles, physics, rendering, animator, canvas.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts 1 second here; in Unity length is the clip's real duration.
        /// </summary>
        public float length = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Play only logs the clip name; Unity plays the sound.
        /// </summary>
        public void Play() => Debug.Log("play " + clip?.name + (AudioListener.volume == 0 ? " (muted)" : ""));
        public void Stop() => Debug.Log("stop " + clip?.name);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log("play " + name);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.width + "x" + texture.height };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public void SetTexture(string property, Texture texture) { if (property == "_MainTex") mainTexture = texture; }
    }

    public class MeshRenderer : Component
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class Animator : Behaviour { }

    public class Canvas : Behaviour { }
}
