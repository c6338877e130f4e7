/*
 * Static helpers that pop UI objects open from zero scale and shrink them shut, on unscaled time
 * so they run while paused. Every open or close call first kills the object's running tweens, so
 * opening during a close stops the pending deactivate.
 */
using UnityEngine;
using DG.Tweening;

public static class UITweener
{
    // 開く処理
    static public float m_OpenTime = 0.2f;
    static public void OpenUiUnscaledTime(Transform _targetTransf, float _OpenTime = 0.0f)
    {
        _targetTransf.DOKill();

        _targetTransf.localScale = Vector3.zero;
        _targetTransf.gameObject.SetActive(true);

        // A time of 0 selects the shared m_OpenTime default of 0.2 seconds; any other value is
        // used as given.
        if (_OpenTime == 0)
        {
            _targetTransf.DOScale(Vector3.one, m_OpenTime).SetUpdate(true);
        }
        else
        {
            _targetTransf.DOScale(Vector3.one, _OpenTime).SetUpdate(true);
        }
    }
    static public void PuyonOpenUiUnscaledTime(Transform _targetTransf, float _OpenTime = 0.0f)
    {
        _targetTransf.DOKill();

        _targetTransf.localScale = Vector3.zero;
        _targetTransf.gameObject.SetActive(true);

        if (_OpenTime == 0)
        {
            // Elastic easing overshoots scale one and then settles back to it.
            _targetTransf.DOScale(Vector3.one, m_OpenTime).SetEase(Ease.OutElastic).SetUpdate(true);
        }
        else
        {
            _targetTransf.DOScale(Vector3.one, _OpenTime).SetEase(Ease.OutElastic).SetUpdate(true);
        }
    }

    // 閉じる処理
    static public float m_CloseTime = 0.2f;
    static public void CloseUiUnscaledTime(Transform _targetTransf, float _closeTime = 0.0f)
    {
        _targetTransf.DOKill();

        if (_closeTime == 0)
        {
            // The object is deactivated only after the shrink completes.
            _targetTransf.DOScale(Vector3.zero, m_CloseTime).SetUpdate(true).OnComplete(() => SetActiveUi(_targetTransf.gameObject, false));
        }
        else
        {
            _targetTransf.DOScale(Vector3.zero, _closeTime).SetUpdate(true).OnComplete(() => SetActiveUi(_targetTransf.gameObject, false));
        }
    }

    // Uiの表示処理(
    static public void SetActiveUi(GameObject _obj, bool _active)
    {
        _obj.SetActive(_active);
    }
}
