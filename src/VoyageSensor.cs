/*
 * Pulses a sensor every two seconds with a particle burst and an expanding, fading circle.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class VoyageSensor : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer m_CircleSpriteR;

	private ParticleSystem m_Effect;

	private Transform m_CircleSpriteTransf;

	private void OnEnable()
	{
		if (!m_CircleSpriteTransf)
		{
			m_CircleSpriteTransf = m_CircleSpriteR.transform;
		}
		// Deactivating the GameObject stops this coroutine, so each enable starts a single fresh
		// cycle.
		StartCoroutine(EffectCycle());
	}

	private IEnumerator EffectCycle()
	{
		while (true)
		{
			yield return new WaitForSeconds(2f);
			if (!m_Effect)
			{
				// The particle system is fetched on the first pulse and tinted once with the
				// stage's player color.
				m_Effect = GetComponent<ParticleSystem>();
				m_Effect.startColor = StageMgr.I.GetCurrentStageData.m_PlayerColor;
			}
			m_Effect.Play();
			// The circle resets to scale 1.8 and grows to 2.2, while its alpha rises to 0.3 and
			// then fades to 0.
			m_CircleSpriteTransf.localScale = Vector3.one * 1.8f;
			m_CircleSpriteTransf.DOScale(2.2f, 1f);
			m_CircleSpriteR.DOFade(0.3f, 0.5f).OnComplete(delegate
			{
				m_CircleSpriteR.DOFade(0f, 0.5f);
			});
		}
	}
}
