// Small working replacement of the CameraFade script: only the members the project's scripts call, written from those
// callers. The screen overlay colour changes over simulated time (Time.deltaTime) on a hidden object of the scene, and
// goes with it when another scene loads; nothing is drawn.
using System;
using UnityEngine;

public static class CameraFade
{
    static CameraFadeRunner runner;
    static Color overlay = new Color(0f, 0f, 0f, 0f);
    static Color fadeColor;
    static bool fading;
    static bool fadeIn;
    static float duration, delay, elapsed;
    static Action onFinish;

    /// <summary>The overlay colour now on screen (alpha 0 = clear, 1 = covered).</summary>
    public static Color CurrentColor { get { DropIfWiped(); return overlay; } }

    /// <summary>True while a fade is waiting for its delay or running.</summary>
    public static bool IsFading { get { DropIfWiped(); return fading; } }

    // A runner that existed and was destroyed means its scene was unloaded: the fade and its overlay went with it.
    static void DropIfWiped()
    {
        if ((object)runner == null || runner != null) return;
        runner = null;
        fading = false;
        onFinish = null;
        overlay = new Color(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// After fadeDelay seconds the overlay alpha goes 1 to 0 (fade in) or 0 to 1 (fade out) over fadeDuration, then
    /// OnFadeFinish is called once. A new fade replaces the one running (whose callback is dropped).
    /// </summary>
    public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
    {
        DropIfWiped();
        fadeColor = newScreenOverlayColor;
        fadeIn = isFadeIn;
        duration = Math.Max(0f, fadeDuration);
        delay = Math.Max(0f, fadeDelay);
        elapsed = 0f;
        onFinish = OnFadeFinish;
        fading = true;
        SetAlpha(isFadeIn ? 1f : 0f);
        if (runner == null)
        {
            GameObject go = new GameObject("[CameraFade]");
            runner = go.AddComponent<CameraFadeRunner>();
        }
    }

    static void SetAlpha(float a)
    {
        overlay = new Color(fadeColor.r, fadeColor.g, fadeColor.b, a);
    }

    internal static void Step(float dt)
    {
        if (!fading) return;
        elapsed += dt;
        if (elapsed < delay) return;
        float t = duration > 0f ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
        SetAlpha(fadeIn ? 1f - t : t);
        if (t < 1f) return;
        fading = false;
        Action callback = onFinish;
        onFinish = null;
        if (callback != null) callback();
    }
}

/// <summary>The hidden per-frame driver of the fade (created on demand).</summary>
public sealed class CameraFadeRunner : MonoBehaviour
{
    void Update()
    {
        CameraFade.Step(Time.deltaTime);
    }
}
