// Stand-in for the Unity engine: the components the game's scripts use. Nothing is drawn or heard:
// renderers, materials, texts and audio sources only hold what the scripts set, for the host to show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> floats = new();
        private readonly HashSet<string> triggers = new();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetBool(string name) => triggers.Contains(name);
    }

    public class AudioClip : Object { }

    // Plays nothing: remembers the last clip played.
    public class AudioSource : Component
    {
        public AudioClip clip, lastPlayed;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, unlike Unity, where it turns false once a
            // non-looping clip has played through.
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => lastPlayed = oneShot;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        /// <summary>
        /// Moves the transform at once, unlike Unity, which applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => transform.position = new Vector3(target.x, target.y, transform.position.z);
    }

    // A box of the given size around its object's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }

        // How far along the ray the box starts: 0 from inside, -1 when the ray misses it.
        internal float Entry(Vector2 origin, Vector2 direction)
        {
            Vector2 center = transform.position;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                float low = center[i] - size[i] / 2, high = center[i] + size[i] / 2;
                if (direction[i] == 0)
                {
                    if (origin[i] < low || origin[i] > high) return -1;
                    continue;
                }
                float a = (low - origin[i]) / direction[i], b = (high - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : -1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // The nearest collider on a layer in the mask that the ray meets within the distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            direction = direction.normalized;
            foreach (Collider2D collider in Engine.Active<Collider2D>())
            {
                float entry = collider.Entry(origin, direction);
                if ((layerMask & 1 << collider.gameObject.layer) != 0 && entry >= 0 && entry <= distance && (hit.collider == null || entry < hit.distance))
                {
                    hit.collider = collider;
                    hit.distance = entry;
                }
            }
            return hit;
        }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

    // The editor's scene view lines, printed.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"gizmo {color} {from} -> {to}");
    }
}

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
        public static TransparencySortMode transparencySortMode;
        public static Vector3 transparencySortAxis;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Material material;
    }

    public class Text : Component
    {
        public string text;
    }
}
