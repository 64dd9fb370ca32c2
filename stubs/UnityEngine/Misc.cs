// Stand-in for the rest of the Unity engine that the game calls: rendering holders (Renderer, Material,
// Texture, Light, ParticleSystem, TextMesh, Camera), colliders and Physics.Raycast against boxes, layers,
// Random, Time, Debug, Application scene loading, Screen, PlayerPrefs in a JSON file, WWW, and the
// coroutine yield types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetFloat(string property, float value) { floats[property] = value; }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled = true;
        public Material material
        {
            // Reading material returns the stored Material itself, shared with any other holder of
            // it; Unity's Renderer.material makes and returns a copy for this renderer, and
            // Unity's materials returns a copy of the array.
            get { return materials[0]; }
            set { materials[0] = value; }
        }
        public Material[] materials
        {
            get { return mats ?? (mats = new[] { new Material() }); }
            set { mats = value; }
        }
    }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour { public LightShadows shadows = LightShadows.Soft; }

    public class ParticleSystem : Component
    {
        public bool loop;
        public bool isPlaying;
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }

    public class TextMesh : Component { public string text = ""; }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // The camera is picked by the name Main Camera, and whether it is enabled is not
            // checked; Unity's Camera.main takes the first enabled camera tagged MainCamera.
            get { return Engine.cameras.FirstOrDefault(c => !c.destroyed && c.gameObject.activeInHierarchy && c.name == "Main Camera"); }
        }
        public Matrix4x4 projectionMatrix;
        public float fieldOfView = 60f;
        /// <summary>The host feeds world coordinates as screen points: a ray straight down through (x, y-as-z).</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, 1000f, position.y), Vector3.down); }
    }

    public class Collider : Component { public bool enabled = true; }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            Vector3 d = direction.normalized;
            // Only BoxColliders can be hit, and each is treated as a box aligned to the world
            // axes: the object's rotation and scale are ignored, unlike Unity, which applies both.
            foreach (BoxCollider box in Engine.Active<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 c = box.transform.position + box.center, h = box.size / 2f;
                if (!Slab(origin.x, d.x, c.x - h.x, c.x + h.x, out float n0, out float f0)) continue;
                if (!Slab(origin.y, d.y, c.y - h.y, c.y + h.y, out float n1, out float f1)) continue;
                if (!Slab(origin.z, d.z, c.z - h.z, c.z + h.z, out float n2, out float f2)) continue;
                float near = Math.Max(n0, Math.Max(n1, n2)), far = Math.Min(f0, Math.Min(f1, f2));
                if (near > far || far < 0) continue;
                // A ray that starts inside a box hits it at distance 0; Unity's Raycast does not
                // report colliders that contain its origin.
                float dist = Math.Max(near, 0f);
                if (dist <= maxDistance && dist < best)
                {
                    best = dist;
                    hitInfo = new RaycastHit { collider = box, distance = dist, point = origin + d * dist };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, out float near, out float far)
        {
            if (Math.Abs(d) < 1e-8f)
            {
                near = float.NegativeInfinity; far = float.PositiveInfinity;
                return o >= min && o <= max;
            }
            float a = (min - o) / d, b = (max - o) / d;
            near = Math.Min(a, b); far = Math.Max(a, b);
            return true;
        }
    }

    public static class Random
    {
        static System.Random source = new System.Random();
        public static void InitState(int seed) { source = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Gizmos { public static void DrawSphere(Vector3 center, float radius) { } }

    public static class QualitySettings
    {
        public static int level;
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get { return Engine.LoadedScene; } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }
    }

    public class AsyncOperation { public bool isDone; }
    public sealed class Coroutine { internal bool done; }
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Player preferences, kept in the JSON file at Path (memory only when Path is null).</summary>
    public static class PlayerPrefs
    {
        public static string Path;
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = Path != null && File.Exists(Path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(Path))
                        : new Dictionary<string, object>();
                return values;
            }
        }

        /// <summary>Forgets what was read, so the next call reads the file again (a new start of the program).</summary>
        public static void Reload() { values = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        /// <summary>
        /// Every set and delete writes the whole file at once, where Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void Save()
        {
            if (Path != null) File.WriteAllText(Path, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    /// <summary>Fetches a file:// or http:// address at once; error holds the failure's text.</summary>
    public class WWW
    {
        public string text = "";
        public string error;
        /// <summary>
        /// True as soon as the constructor returns; in Unity it stays false while the download
        /// runs.
        /// </summary>
        public bool isDone = true;
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://")) text = File.ReadAllText(new Uri(url).LocalPath);
                else
                {
                    using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                    text = client.GetStringAsync(url).GetAwaiter().GetResult();
                }
            }
            catch (Exception e) { error = e.Message; }
        }
    }
}
