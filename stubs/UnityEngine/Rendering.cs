// Stand-in for Unity's engine (not Unity): camera, rendering, effects and sound held as data; Gizmos draw nothing; Debug writes to the console.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// The scene's first live camera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        /// <summary>
        /// The screen is fixed at 800 × 600 pixels here, where Unity uses the real screen size.
        /// </summary>
        public float aspect => 800f / 600f;

        /// <summary>
        /// A pixel of the 800 × 600 screen as a world point, for an orthographic camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Always worked out as orthographic and unrotated here, unlike Unity, which uses the
            // camera's projection and rotation.
            return transform.position + new Vector3((position.x / 800f - 0.5f) * 2 * orthographicSize * aspect, (position.y / 600f - 0.5f) * 2 * orthographicSize, position.z);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class ParticleSystem : Component
    {
        float rate;

        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { system = this };

        public void Play() => isPlaying = true;

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public float rateOverTime
            {
                get { return system.rate; }
                set { system.rate = value; }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
