// Stand-in for the LeanTween tweening library: move and scale slide a RectTransform's position or scale
// linearly to the target over the given time, advanced by EngineLoop's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    internal class Tween
    {
        public Action<Vector3> apply;
        public Vector3 from, to;
        public float time, elapsed;
    }

    internal static readonly List<Tween> tweens = new List<Tween>();

    public static void move(RectTransform rect, Vector3 to, float time) =>
        tweens.Add(new Tween { apply = value => rect.position = value, from = rect.position, to = to, time = time });

    public static void scale(RectTransform rect, Vector3 to, float time) =>
        tweens.Add(new Tween { apply = value => rect.localScale = value, from = rect.localScale, to = to, time = time });

    internal static void Advance()
    {
        foreach (Tween tween in tweens)
        {
            tween.elapsed += Time.deltaTime;
            tween.apply(tween.elapsed >= tween.time ? tween.to : Vector3.Lerp(tween.from, tween.to, tween.elapsed / tween.time));
        }
        tweens.RemoveAll(tween => tween.elapsed >= tween.time);
    }
}
