using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Screen cover behind the panels. The range goes from 0 (uncovered) to 1 (fully covered) and is
/// passed to the graphic on this object that implements IFade, when there is one. Fades run in
/// unscaled time, so they also play while the game is paused.
/// </summary>
public class Fade : MonoBehaviour
{
    IFade m_Fade;
    float m_Range;

    void Awake()
    {
        m_Fade = GetComponent<Graphic>() as IFade;
    }

    /// <summary>
    /// Sets the cover at once.
    /// </summary>
    public float DirectRange
    {
        set
        {
            m_Range = value;
            if (m_Fade != null)
            {
                m_Fade.Range = value;
            }
        }
    }

    /// <summary>
    /// Covers the screen up to _level over _time seconds, then calls _onComplete.
    /// </summary>
    public void FadeOut(float _time, Action _onComplete, float _level = 1f)
    {
        FadeTo(_level, _time, _onComplete);
    }

    /// <summary>
    /// Uncovers the screen over _time seconds, then calls _onComplete.
    /// </summary>
    public void FadeIn(float _time, Action _onComplete)
    {
        FadeTo(0f, _time, _onComplete);
    }

    void FadeTo(float _range, float _time, Action _onComplete)
    {
        DOTween.To(() => m_Range, (range) => DirectRange = range, _range, _time).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => _onComplete());
    }
}
