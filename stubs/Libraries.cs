// Stand-ins for the outside libraries the game calls: the ad service and RiseSdk (ads/analytics) only record the calls, nothing is shown; GoKit is a small working tween replacement.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    // Ad service, plain stand-in: nothing to set up, and it never has an ad ready.
    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode) { }
    }
}

// Ad and analytics SDK, plain stand-in: records each call; nothing is shown or sent.
public class RiseSdk
{
    internal static RiseSdk instance;
    public static RiseSdk Instance => instance ??= new RiseSdk();
    public readonly List<string> calls = new List<string>();
    public void ShowAd(string tag) { calls.Add("ShowAd:" + tag); }
    public void ShowBanner(int pos) { calls.Add("ShowBanner:" + pos); }
    public void CloseBanner() { calls.Add("CloseBanner"); }
    public void UM_finishLevel(string level) { calls.Add("UM_finishLevel:" + level); }
    public void UM_failLevel(string level) { calls.Add("UM_failLevel:" + level); }
}

// GoKit tween library, small working replacement: tweens a Transform's localPosition linearly in scaled time.
public class GoTweenConfig
{
    internal readonly List<(Vector3 end, bool relative)> props = new List<(Vector3, bool)>();
    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { props.Add((endValue, isRelative)); return this; }
}

public class GoTween
{
    public object target { get; internal set; }
    public float duration { get; internal set; }
    public float elapsed { get; internal set; }
    internal readonly List<(Vector3 start, Vector3 end)> props = new List<(Vector3, Vector3)>();

    internal void Apply(float t) {
        if (!(target is Transform tr)) return;
        foreach (var p in props) {
            tr.localPosition = Vector3.LerpUnclamped(p.start, p.end, t);
        }
    }
}

public static class Go
{
    static readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config) {
        var tw = new GoTween { target = target, duration = duration };
        if (target is Transform tr && config != null)
            foreach (var p in config.props) {
                var start = tr.localPosition;
                tw.props.Add((start, p.relative ? start + p.end : p.end));
            }
        tweens.Add(tw);
        return tw;
    }

    public static void killAllTweensWithTarget(object target) { tweens.RemoveAll(t => Equals(t.target, target)); }

    internal static void update(float deltaTime) {
        foreach (var tw in tweens.ToArray()) {
            if (tw.target is UnityEngine.Object o && !o) { tweens.Remove(tw); continue; }
            tw.elapsed += deltaTime;
            float t = tw.duration <= 0 ? 1f : Math.Min(1f, tw.elapsed / tw.duration);
            tw.Apply(t);
            if (t >= 1f) tweens.Remove(tw);
        }
    }

    internal static void Reset() { tweens.Clear(); }
}
