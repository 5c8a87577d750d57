using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton full-screen overlay drawn in OnGUI. Only the first instance to wake is used by the
/// static calls; later ones still draw their own colour.
/// </summary>
public class GlobalFullscreenFader : MonoBehaviour
{
    private Coroutine m_FadeCoroutine = null;

    private Color m_ScreenColor = Color.black;

    private static GlobalFullscreenFader m_Instance = null;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    private void Update()
    {
    }

    private void OnGUI()
    {
        if (m_ScreenColor != Color.clear)
        {
            Utils.UIDrawFullScreenOverlay(m_ScreenColor);
        }
    }

    private IEnumerator FadeCoroutine(Color endColor, float time, OnFullScreenFadeFinished finishedCB)
    {
        // Starting from the current colour means a fade that cuts into another one carries on from
        // where it stopped instead of jumping.
        Color startColor = m_ScreenColor;

        if (startColor != endColor)
        {
            float t = 0f;
            while (t < time)
            {
                t += Time.deltaTime;
                m_ScreenColor = Color.Lerp(startColor, endColor, t / time);
                yield return null;
            }
        }
        // Sets the exact end colour, also when time is zero or less and the loop never runs.
        m_ScreenColor = endColor;

        // Cleared before the callback, so a fade started from inside the callback keeps its handle
        // and is not stopped by StartFade.
        m_FadeCoroutine = null;

        if (finishedCB != null)
        {
            finishedCB();
        }
    }

    public static void StartFade(Color endColor, float time, OnFullScreenFadeFinished finishedCB = null)
    {
        // Stop if our previous coroutine is still running.
        if (m_Instance.m_FadeCoroutine != null)
        {
            // The stopped fade's callback never runs.
            m_Instance.StopCoroutine(m_Instance.m_FadeCoroutine);
            m_Instance.m_FadeCoroutine = null;
        }

        // A fade with nothing to wait for (same colour, or no time) finishes inside StartCoroutine;
        // a fade that its callback started has set the handle by then and keeps it.
        Coroutine fadeCoroutine = m_Instance.StartCoroutine(m_Instance.FadeCoroutine(endColor, time, finishedCB));
        if (m_Instance.m_FadeCoroutine == null)
        {
            m_Instance.m_FadeCoroutine = fadeCoroutine;
        }
    }

    public static void SetScreenColor(Color col)
    {
        // Stop if our previous coroutine is still running.
        if (m_Instance.m_FadeCoroutine != null)
        {
            m_Instance.StopCoroutine(m_Instance.m_FadeCoroutine);
            m_Instance.m_FadeCoroutine = null;
        }

        m_Instance.m_ScreenColor = col;
    }

    public delegate void OnFullScreenFadeFinished();
}
