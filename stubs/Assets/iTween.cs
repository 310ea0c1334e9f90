// Stand-in for the iTween tweening library: MoveBy and RotateBy along x with easing, ping-pong loops and delays.
using System;
using System.Collections;
using UnityEngine;

/// <summary>Added to the tweened object; runs one tween each frame, then removes itself (ping-pong runs forever).</summary>
public class iTween : MonoBehaviour
{
    float amount, delay, time, elapsed, applied;
    string ease;
    bool rotate, pingPong;

    /// <summary>Pairs of key and value.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Moves by x units along the object's own x axis.</summary>
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, false);

    /// <summary>Turns by x full turns about the object's own x axis.</summary>
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.amount = Number(args, "x", 0) * (rotate ? 360 : 1);
        tween.delay = Number(args, "delay", 0);
        tween.time = Number(args, "time", 1);
        tween.ease = Convert.ToString(args["easeType"]);
        tween.pingPong = Convert.ToString(args["loopType"]) == "pingPong";
    }

    static float Number(Hashtable args, string key, float fallback) =>
        args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    void Update()
    {
        elapsed += Time.deltaTime;
        float progress = (elapsed - delay) / time;
        if (progress < 0) return;
        if (!pingPong && progress >= 1)
        {
            Apply(1);
            Destroy(this);
            return;
        }
        float phase = progress % 2;
        Apply(Ease(phase <= 1 ? phase : 2 - phase));
    }

    void Apply(float fraction)
    {
        var step = new Vector3(amount * fraction - applied, 0, 0);
        applied += step.x;
        if (rotate) transform.Rotate(step);
        else transform.Translate(step);
    }

    float Ease(float f)
    {
        if (ease == "easeInOutExpo")
            return f <= 0 ? 0 : f >= 1 ? 1 : f < .5f ? (float)Math.Pow(2, 20 * f - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * f)) / 2;
        if (ease == "easeInOutBack")
        {
            const float s = 1.70158f * 1.525f;
            float x = 2 * f;
            if (x < 1) return x * x * ((s + 1) * x - s) / 2;
            x -= 2;
            return (x * x * ((s + 1) * x + s) + 2) / 2;
        }
        return f;
    }
}
