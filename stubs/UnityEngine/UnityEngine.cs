// Stand-in for the Unity engine, written for this game's scripts; it is not Unity. It holds the members that
// src/ calls, and the few that the example needs to play the engine's part (Engine, Find, SendMessage, SetAxis...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    public string name;
    public string tag = "Untagged";
    public bool activeSelf = true;
    public readonly List<Component> components = new List<Component>();
    public readonly Transform transform;

    // A new object belongs to the scene that is being built.
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    public void SetActive(bool value) { activeSelf = value; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>()) Engine.Call(script, methodName, value);
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector2 position;
    private readonly List<Transform> children = new List<Transform>();

    public void SetParent(Transform parent) { parent.children.Add(this); }
    public Transform GetChild(int index) => children[index];
    // The game is 2D: z moves nothing.
    public void Translate(float x, float y, float z) { position += new Vector2(x, y); }
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Runs the routine at once up to its first yield; each frame then resumes it.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { routine = routine };
        if (routine.MoveNext()) Engine.coroutines.Add(coroutine);
        return coroutine;
    }
}

public class Coroutine
{
    internal IEnumerator routine;
    private float waited;

    // A frame of scaled time: resumes the routine once its wait is over; false when it has ended.
    internal bool Tick(float scaledTime)
    {
        if (routine.Current is WaitForSeconds wait && (waited += scaledTime) < wait.seconds - 0.0001f) return true;
        waited = 0;
        return routine.MoveNext();
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// Not Unity's: the loop that the example drives. It keeps the loaded scene's objects and coroutines, runs
// frames and host events, and loads a scene after the event that asked for it.
public static class Engine
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static Dictionary<string, Action> scenes;
    internal static string nextScene;
    public static string sceneName { get; private set; }

    // Starts a run: nothing saved, normal speed, no input held, then the first scene.
    public static void Boot(Dictionary<string, Action> sceneBuilders, string firstScene)
    {
        scenes = sceneBuilders;
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.Reset();
        Application.quitRequested = false;
        Run(() => SceneManagement.SceneManager.LoadScene(firstScene));
    }

    public static void Run(Action hostEvent)
    {
        hostEvent();
        if (nextScene == null) return;
        sceneName = nextScene;
        nextScene = null;
        objects.Clear();
        coroutines.Clear();
        scenes[sceneName]();
        StartScripts();
    }

    public static void Frame(float seconds) => Run(() =>
    {
        StartScripts();
        foreach (MonoBehaviour script in Scripts()) Call(script, "Update");
        coroutines.RemoveAll(coroutine => !coroutine.Tick(seconds * Time.timeScale));
        Input.EndFrame();
    });

    // The scripts of the active objects.
    public static List<MonoBehaviour> Scripts() =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

    private static void StartScripts()
    {
        foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
        {
            script.started = true;
            Call(script, "Start");
        }
    }

    // Calls the script's method of that name, private or public, as Unity calls its messages; an exception
    // is logged and the game goes on. False when the script has no such method.
    public static bool Call(MonoBehaviour script, string method, object argument = null)
    {
        MethodInfo target = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            target?.Invoke(script, target.GetParameters().Length == 0 ? null : new[] { argument });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
        return target != null;
    }
}

// Physics is not rebuilt: a body sums the forces it gets, for the example to show.
public class Rigidbody2D : Component
{
    public Vector2 force;
    public void AddForce(Vector2 force) { this.force += force; }
}

public class Animator : Component
{
    public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) { bools[name] = value; }
}

public class Collider2D : Component
{
    public bool isTrigger;
}

public class Collision2D
{
    public readonly GameObject gameObject;
    public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
}

// Art is a placeholder: a sprite is only a name.
public class Sprite
{
    public string name;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
}

public enum KeyCode { Space, E }

// A key is named as the example names it: a KeyCode's name or a joystick button.
public static class Input
{
    private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    private static readonly HashSet<string> keysDown = new HashSet<string>();

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(string name) => keysDown.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
    // Not Unity's: the example holds an axis, and puts a key down for the next frame.
    public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    public static void PressKey(string name) { keysDown.Add(name); }
    internal static void EndFrame() { keysDown.Clear(); }
    internal static void Reset() { axes.Clear(); keysDown.Clear(); }
}

public static class Time
{
    public static float timeScale = 1;
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    public static void LogError(object message) { Console.WriteLine("Error: " + message); }
}

public static class Random
{
    private static readonly System.Random random = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Application
{
    // Not Unity's: tells the example to end its run.
    public static bool quitRequested;
    public static void Quit() { quitRequested = true; }
}

// Kept in memory for the run.
public static class PlayerPrefs
{
    private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
    public static void SetInt(string key, int value) { values[key] = value; }
    public static void SetString(string key, string value) { values[key] = value; }
    public static void DeleteAll() { values.Clear(); }

    private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object value) && value is T kept ? kept : defaultValue;
}
