// The stand-in engine's own handle for the host's part, not an engine API: starts a fresh scene, runs one
// frame at a time, and walks a body into a collider in place of a physics engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class EngineLoop
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    public static double time;

    public static void NewScene()
    {
        objects.Clear();
        LeanTween.tweens.Clear();
        time = 0;
    }

    /// <summary>Start once before the first Update, Update, due coroutines, tweens; destroyed objects leave.</summary>
    public static void Frame()
    {
        time += Time.deltaTime;
        foreach (Behaviour behaviour in Running(true).Where(behaviour => !behaviour.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        Running(true).ForEach(behaviour => Send(behaviour, "Update"));
        Running(false).OfType<MonoBehaviour>().ToList().ForEach(behaviour => behaviour.ResumeCoroutines());
        LeanTween.Advance();
        objects.RemoveAll(gameObject => gameObject.destroyed);
    }

    /// <summary>A trigger lets the body through and sends OnTriggerEnter; a solid collider blocks it.</summary>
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

    static List<Behaviour> Running(bool enabledOnly) => objects.Where(gameObject => gameObject.activeInHierarchy)
        .SelectMany(gameObject => gameObject.components).OfType<Behaviour>().Where(behaviour => behaviour.enabled || !enabledOnly).ToList();

    internal static void Send(Component target, string message, params object[] arguments)
    {
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments);
    }
}
