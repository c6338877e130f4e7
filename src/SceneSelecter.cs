/*
 * Keeps one scene switcher that fades out, loads the next scene asynchronously while filling a
 * progress image, then fades back in, and shows or removes the ad banner for some scenes.
 * ChangeScene tweens TempFade up to 1. Only when that tween completes does it enable the filter
 * and start the loading coroutine, which fades both back down once loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG.Tweening.Core;

public class SceneSelecter : MonoBehaviour {

    public static SceneSelecter I { get; private set; }
    SCENE m_CurrentScene;
    [SerializeField]
    Image m_FadeFilter;
    [SerializeField]
    Fade m_FadeImage;
    [SerializeField]
    Text m_LodingText;
    [SerializeField]
    Image m_LodingImage;

    float m_FadeRate;
    private void Awake()
    {
        if (I != null)
        {
            // Destroy(this) removes only this duplicate component, not its GameObject, and the
            // first instance stays registered.
            Destroy(this);
            return;
        }
        I = this;
    }



    /// <summary>
    /// Every write is pushed straight to the fade image, so tweening this property drives the
    /// visible fade.
    /// </summary>
    public float TempFade
    {
        get
        {
            return m_FadeRate;
        }
        set
        {
            m_FadeRate = value;
            m_FadeImage.DirectRange = m_FadeRate;
        }
    }

    public void ChangeScene(SCENE _scene, float _fadeTime = 1f)
    {
        string _sceneName = CommonDefine.GetSceneString(_scene);
        // SetUpdate(true) lets the fade run independently of Time.timeScale, so it still plays
        // while the game is paused.
        DOTween.To(() => TempFade, (rate) => TempFade = rate, 1, _fadeTime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
        {
            m_FadeFilter.enabled = true;
            StartCoroutine(LoadSceneAndWait(_sceneName, _fadeTime));
        });
        // This is set at once, before the scene has loaded. Scenes other than Main and Dock, and
        // the dock once no-ads is bought, leave the banner as it is.
        m_CurrentScene = _scene;
        if (_scene == SCENE.Main)
        {
            AdmobBanner.I.DestroyBanner();
        }
        else if (_scene == SCENE.Dock && !GameArchive.I.IsNoAds)
        {
            AdmobBanner.I.m_TryLoadCount = 0;
            AdmobBanner.I.RequestAndLoadBanner();
        }
    }

    IEnumerator LoadSceneAndWait(string _sceneName, float _fadeTime)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_sceneName);
        // The fill follows AsyncOperation.progress from 0 upward each frame until isDone.
        while (!async.isDone)
        {
            m_LodingImage.fillAmount = async.progress;
            yield return null;
        }
        m_LodingText.enabled = false;
        m_LodingImage.enabled = false;
        // After fading to transparent and disabling the filter, the alpha is snapped back to 1 so
        // the next scene change starts from an opaque filter.
        m_FadeFilter.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            m_FadeFilter.enabled = false;
            m_FadeFilter.DOFade(1f, 0f).SetUpdate(true);
        });
        DOTween.To(() => TempFade, (rate) => TempFade = rate, 0, _fadeTime).SetEase(Ease.Linear).SetUpdate(true);
    }
    public SCENE GetCurrentScene()
    {
        return m_CurrentScene;
    }
    public Scene GetCurrentSceneData()
    {
        return SceneManager.GetActiveScene();
    }

}
