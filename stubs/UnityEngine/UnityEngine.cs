// A plain stand-in for the Unity engine, which does not run here: only the members that src/ and the start
// call, each doing the plain thing the engine does for it. No gravity and no drawing; colliders are boxes
// along the axes, and a body that runs into a solid collider just stops there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1);
    /// <summary>
    /// Any index other than 0 gives y here; Unity's indexer gives z for 2 and throws for other
    /// values.
    /// </summary>
    public float this[int i] => i == 0 ? x : y;
    /// <summary>
    /// A zero vector gives NaN components here, where Unity's normalized gives a zero vector for
    /// one that short.
    /// </summary>
    public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

// Only turns about z, in degrees.
public struct Quaternion
{
    float angle;
    internal Quaternion(float angle) { this.angle = angle; }
    public static Quaternion FromToRotation(Vector3 from, Vector3 to) => new Quaternion(Angle(to) - Angle(from));
    static float Angle(Vector3 v) => (float)(Math.Atan2(v.y, v.x) * 180 / Math.PI);
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(a.angle + (((b.angle - a.angle) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0, 1));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.angle + b.angle);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double r = q.angle * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
        return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
    }
}

public struct Ray
{
    public Vector3 origin, direction;
}

public struct RaycastHit { }

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 point;
}

/// <summary>
/// Object has no == of its own here, so a destroyed object or component still compares unequal to
/// null, unlike Unity.
/// </summary>
public class Object
{
    public string name;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        GameObject clone = Clone(source, null);
        clone.name += "(Clone)";
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        // Every cloned script is awoken at once, even on an inactive clone; Unity calls Awake only
        // for active objects.
        foreach (MonoBehaviour b in clone.GetComponentsInChildren<MonoBehaviour>()) Engine.Awake(b);
        return original is Component c ? clone.components[source.components.IndexOf(c)] : clone;
    }

    static GameObject Clone(GameObject source, Transform parent)
    {
        GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
        Transform s = source.transform, t = go.transform;
        t.parent = parent;
        (t.localPosition, t.rotation, t.localScale) = (s.localPosition, s.rotation, s.localScale);
        foreach (Component c in source.components.Skip(1))
        {
            Component copy = (Component)c.MemberwiseClone();
            copy.gameObject = go;
            go.components.Add(copy);
        }
        foreach (Transform child in s.children) Clone(child.gameObject, t);
        return go;
    }

    // It leaves the scene, with its children, at the end of the frame t seconds from now.
    public static void Destroy(GameObject obj, float t = 0) => obj.dieAt = Math.Min(obj.dieAt, Time.time + t);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public Transform transform;
    internal float dieAt = float.MaxValue;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    /// <summary>
    /// Awake is not called here but on the next Engine.Frame; Unity calls it from AddComponent on
    /// an active object.
    /// </summary>
    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
    /// <summary>
    /// Inactive children are included here, while Unity's GetComponentsInChildren leaves them out
    /// by default.
    /// </summary>
    public IEnumerable<T> GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));
    /// <summary>
    /// Only whole names match here; Unity's Find also takes a path with slashes.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    public static void print(object message) => Console.WriteLine(message);
    public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
}

public class Transform : Component
{
    Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion rotation; // turns are not handed on to children

    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 p = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = p;
        }
    }
    public Vector3 position
    {
        // Only the parent's position is added; Unity also applies the parent's rotation and scale.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * new Vector3(1, 0);
    /// <summary>
    /// The x and y turns are ignored and z is added to the world rotation; Unity turns about all
    /// three local axes.
    /// </summary>
    public void Rotate(float x, float y, float z) => rotation *= new Quaternion(z);
    public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
}

public class Rigidbody2D : Component
{
    public float mass = 1;
    public Vector2 velocity;
}

public class Collision2D
{
    public GameObject gameObject;
}

// A collider's box: its lower left and upper right corners.
public abstract class Collider2D : Component
{
    public Vector2 offset;
    public bool isTrigger;
    internal abstract Vector3[] Corners();
}

public class BoxCollider2D : Collider2D
{
    internal override Vector3[] Corners()
    {
        Vector3 c = transform.position + offset, s = transform.localScale, h = new Vector3(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2);
        return new[] { c - h, c + h };
    }
}

public class EdgeCollider2D : Collider2D
{
    public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
    internal override Vector3[] Corners()
    {
        Vector3 c = transform.position + offset;
        return new[] { c + new Vector3(points.Min(p => p.x), points.Min(p => p.y)), c + new Vector3(points.Max(p => p.x), points.Max(p => p.y)) };
    }
}

public static class Physics2D
{
    // The nearest collider on the mask's layers that the ray reaches within the distance.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        Vector3 o = origin, d = ((Vector3)direction).normalized;
        RaycastHit2D hit = new RaycastHit2D();
        foreach (Collider2D c in Engine.Active<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            Vector3[] box = c.Corners();
            float enter = 0, exit = distance;
            for (int i = 0; i < 2; i++)
            {
                float a = (box[0][i] - o[i]) / d[i], b = (box[1][i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            if (enter <= exit) (distance, hit.collider, hit.point) = (enter, c, o + d * enter);
        }
        return hit;
    }
}

public static class LayerMask
{
    static List<string> names = new List<string> { "Default" };
    /// <summary>
    /// An unknown name gets the next free number here, where Unity gives -1.
    /// </summary>
    public static int NameToLayer(string name) => Engine.Number(names, name);
    public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
}

public static class Random
{
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
    /// <summary>
    /// This never returns max, unlike Unity's float Range, which includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    public static float deltaTime, time, timeScale = 1;
}

public enum KeyCode { Q, T }

public static class Input
{
    public static HashSet<KeyCode> held = new HashSet<KeyCode>();
    public static bool clicked;
    public static Vector3 mousePosition;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
}

public class ParticleSystem : Component
{
    /// <summary>
    /// Both are empty here: nothing is emitted or stopped.
    /// </summary>
    public void Play() { }
    public void Stop() { }
}

public class Renderer : Behaviour { }

public class LineRenderer : Renderer
{
    Vector3[] positions = new Vector3[2];
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
}

public class AudioClip : Object { }
public class Sprite : Object { }
public class Light : Component { }
public class Animation : Component { }

public class AudioSource : Component
{
    public AudioClip clip;
    public void Play() => Console.WriteLine("Playing clip " + clip.name);
}

public class Animator : Component
{
    Dictionary<string, bool> bools; // made on first use, so clones of a prefab share none
    public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
    public bool GetBool(string name) => bools != null && bools.GetValueOrDefault(name);
}

public class CanvasGroup : Component
{
    public float alpha = 1;
    public bool interactable = true, blocksRaycasts = true;
}

public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    // Orthographic, on a screen of 800 by 600 pixels that shows 10 units from bottom to top.
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class PlayerPrefs
{
    /// <summary>
    /// These are kept only in memory for this process, unlike Unity, which saves them to disk.
    /// </summary>
    static Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetString(string key, string value) => prefs[key] = value;
    public static int GetInt(string key, int defaultValue) => HasKey(key) ? (int)prefs[key] : defaultValue;
    public static string GetString(string key) => HasKey(key) ? (string)prefs[key] : "";
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteAll() => prefs.Clear();
}

// Scene files are not written: a level load is recorded and printed.
public static class Application
{
    static List<string> levels = new List<string> { "Demo" };
    public static int loadedLevel;
    public static bool quit;
    public static string loadedLevelName => levels[loadedLevel];
    /// <summary>
    /// An unknown name is added as a new level and "loaded" here; Unity reports an error and loads
    /// nothing.
    /// </summary>
    public static void LoadLevel(string name) => LoadLevel(Engine.Number(levels, name));
    public static void LoadLevel(int index)
    {
        loadedLevel = index;
        Console.WriteLine("Loaded level " + loadedLevelName);
    }
    public static void Quit()
    {
        Console.WriteLine("Quit");
        quit = true;
    }
}

// The host's frame loop, which the start and the tests call: 0.02 s a frame.
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    static List<(IEnumerator routine, float resume)> coroutines = new List<(IEnumerator, float)>();
    static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    public static void Reset()
    {
        objects.Clear();
        coroutines.Clear();
        contacts.Clear();
        (Time.time, Time.timeScale, Application.loadedLevel, Application.quit) = (0, 1, 0, false);
    }

    // Takes an object and its children out of the running scene: a prefab, or a destroyed object.
    public static GameObject Remove(GameObject go)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
        return go;
    }

    internal static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
    static void Call(MonoBehaviour b, string method, params object[] args) => b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

    // A name's number in the list, where it is added on first use.
    internal static int Number(List<string> names, string name)
    {
        if (!names.Contains(name)) names.Add(name);
        return names.IndexOf(name);
    }

    internal static void Awake(MonoBehaviour b)
    {
        b.awoken = true;
        Call(b, "Awake");
    }

    internal static void Step(IEnumerator routine)
    {
        if (routine.MoveNext()) coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
    }

    public static void Frame()
    {
        Time.deltaTime = 0.02f * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.awoken)) Awake(b);
        foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.enabled && !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        // FixedUpdate runs once every frame here, even at timeScale 0, when Unity runs none.
        foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.enabled && b.started)) Call(b, "FixedUpdate");
        foreach (Rigidbody2D body in Active<Rigidbody2D>()) body.transform.position += (Vector3)body.velocity * Time.deltaTime;
        Contacts();
        foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.enabled && b.started)) Call(b, "Update");
        foreach (var c in coroutines.Where(c => c.resume <= Time.time).ToList())
        {
            coroutines.Remove(c);
            Step(c.routine);
        }
        foreach (GameObject g in objects.Where(g => g.dieAt <= Time.time).ToList()) Remove(g);
        Input.clicked = false;
    }

    // Two colliders touch while their boxes overlap, where one of them has a Rigidbody2D.
    static void Contacts()
    {
        List<Collider2D> colliders = Active<Collider2D>();
        List<Vector3[]> boxes = colliders.Select(c => c.Corners()).ToList();
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Vector3[] p = boxes[i], q = boxes[j];
                Collider2D a = colliders[i], b = colliders[j];
                if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null
                    && p[0].x < q[1].x && q[0].x < p[1].x && p[0].y < q[1].y && q[0].y < p[1].y) now.Add((a, b));
            }
        }
        foreach (var (a, b) in now.Except(contacts).ToList()) Touch(a, b, "Enter");
        foreach (var (a, b) in contacts.Except(now).ToList()) Touch(a, b, "Exit");
        contacts = now;
    }

    static void Touch(Collider2D a, Collider2D b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            Rigidbody2D body = self.GetComponent<Rigidbody2D>();
            if (body != null && !trigger && phase == "Enter") body.velocity = new Vector2(0, 0);
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(m, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : (object)new Collision2D { gameObject = other.gameObject });
            }
        }
    }
}
