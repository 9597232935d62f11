// Stand-in for the engine's scene components: they hold their values; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class AudioClip : Object { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    /// <summary>Draws nothing: holds its material (one copy per renderer) and sorting.</summary>
    public class Renderer : Component
    {
        Material instance;
        public bool enabled { get; set; } = true;
        public Material material { get => instance ??= new Material(); set => instance = value; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Bounds bounds { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Holds its two points, at the origin until set.</summary>
    public class LineRenderer : Renderer
    {
        readonly Vector3[] points = new Vector3[2];
        public Vector3 GetPosition(int index) => points[index];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    /// <summary>Holds the points added since the last Clear.</summary>
    public class TrailRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount => points.Count;
        public void AddPosition(Vector3 position) => points.Add(position);
        public void Clear() => points.Clear();
    }

    /// <summary>The legacy particle emitter: emits nothing, holds emit.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Main is the active camera tagged "MainCamera"; aspect is width over height.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get; set; } = 9f / 16f;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>Orthographic: the view spans x ± orthographicSize·aspect and y ± orthographicSize around the camera; z is a distance from it.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x * 2f - 1f) * orthographicSize * aspect, center.y + (position.y * 2f - 1f) * orthographicSize, center.z + position.z);
        }

        /// <summary>A ray from the screen point straight along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }

    /// <summary>A 1080×1920 portrait screen.</summary>
    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    /// <summary>Plays nothing: holds its clip, volume and state; Play and Stop set isPlaying; oneShots lists the clips PlayOneShot was given.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => oneShots.Add(clip);
    }

    /// <summary>The legacy animation component: Play only counts the plays.</summary>
    public class Animation : Behaviour
    {
        public int timesPlayed { get; private set; }
        public bool Play()
        {
            timesPlayed++;
            return true;
        }
    }

    /// <summary>No state machine: Play makes a state the current one; parameters (and triggers) are held by name.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string currentState { get; private set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName) => currentState = stateName;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is bool set && set;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) && value is int number ? number : 0;
    }
}
