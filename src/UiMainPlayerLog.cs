/*
 * Shows short log lines that float upward and then hide. Each call to SetLog restarts a single
 * tween, so only the newest call decides when the text disappears.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiMainPlayerLog : MonoBehaviour
{
	[SerializeField]
	private Text m_LogText;

	[SerializeField]
	private RectTransform m_TextRectTransf;

	public static UiMainPlayerLog I
	{
		get;
		private set;
	}

	private void Awake()
	{
		if (I != null)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			I = this;
		}
	}

	public void SetLog(string _log, float _time = 3f)
	{
		// While a log is still visible, the new line is appended instead of replacing the text.
		if (m_LogText.gameObject.activeSelf)
		{
			m_LogText.text = m_LogText.text + "\n" + _log;
		}
		else
		{
			m_LogText.text = _log;
		}
		// Killing the running tween stops an earlier OnComplete from hiding the text that was just
		// added.
		m_TextRectTransf.DOKill();
		m_TextRectTransf.anchoredPosition = new Vector2(0f, 80f);
		m_LogText.gameObject.SetActive(true);
		// The tween moves from y 80 to 150 over _time seconds; SetUpdate(false) ties it to scaled
		// time.
		m_TextRectTransf.DOAnchorPosY(150f, _time).SetUpdate(false).SetEase(Ease.OutExpo)
			.OnComplete(delegate
			{
				m_LogText.gameObject.SetActive(false);
			});
	}
}
