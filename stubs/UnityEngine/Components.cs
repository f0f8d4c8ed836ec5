// Stand-in for the Unity 3 engine (UnityEngine.dll): audio with its timing, and the rendering, physics
// and particle components as fields that hold what the scripts set (nothing is drawn or simulated).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // Plays from Play until Stop, or until the clip's length has passed unless looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private float startTime;

        public bool isPlaying { get { return playing && (loop || Time.time - startTime < clip.length); } }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class GUILayer : Behaviour
    {
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name in this stub; Unity returns null for a
        /// name it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = new Color(1, 1, 1, 1);
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        public Material[] materials { get { return new Material[] { material }; } }
    }

    public static class GUI
    {
        public static Color color = new Color(1, 1, 1, 1);
        public static Rect drawnRect;

        /// <summary>
        /// Only records the rectangle in this stub; Unity draws the texture on screen.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            drawnRect = position;
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class FixedJoint : Component
    {
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public int emitted;

        /// <summary>
        /// Only adds to a counter in this stub; Unity emits that many particles.
        /// </summary>
        public void Emit(int count)
        {
            emitted += count;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class SerializeField : Attribute
    {
    }
}
