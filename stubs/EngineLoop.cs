// The stand-in engine's own handle for the host's part, not an engine API: starts a fresh scene, runs one
// frame at a time, and walks a body into a collider in place of a physics engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class EngineLoop
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>Game time in seconds.</summary>
    public static double time;

    public static void NewScene()
    {
        objects.Clear();
        LeanTween.tweens.Clear();
        time = 0;
    }

    /// <summary>
    /// One frame: Start once before a behaviour's first Update, Update on enabled behaviours of active
    /// objects, the coroutines whose wait is over, the tweens; then destroyed objects leave.
    /// </summary>
    public static void Frame()
    {
        time += Time.deltaTime;
        foreach (Behaviour behaviour in Running().Where(behaviour => !behaviour.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        Running().ForEach(behaviour => Send(behaviour, "Update"));
        Running<MonoBehaviour>(false).ForEach(behaviour => behaviour.ResumeCoroutines());
        LeanTween.Advance();
        objects.RemoveAll(gameObject => gameObject.destroyed);
    }

    /// <summary>
    /// A trigger lets the body through and sends OnTriggerEnter with the body's collider to the trigger's
    /// behaviours; a solid collider blocks it and sends nothing. Returns whether the body went through.
    /// </summary>
    public static bool Walk(GameObject body, Collider into)
    {
        if (!into.isTrigger)
        {
            return false;
        }
        body.transform.position = into.transform.position;
        into.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Send(behaviour, "OnTriggerEnter", body.GetComponent<Collider>()));
        return true;
    }

    static List<T> Running<T>(bool enabledOnly) where T : Behaviour =>
        objects.Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.components).OfType<T>()
            .Where(behaviour => behaviour.enabled || !enabledOnly).ToList();

    static List<Behaviour> Running() => Running<Behaviour>(true);

    internal static void Send(Component target, string message, params object[] arguments)
    {
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments);
    }
}
