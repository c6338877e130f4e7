/*
 * Breaks the first stage object it touches and then deactivates itself along with that wall.
 */
using UnityEngine;

public class WallDestroyer : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D _coll)
	{
		if (_coll.gameObject.CompareTag("StageObj"))
		{
			StageObj stageObj = _coll.GetComponent<StageObj>();
			if (stageObj)
			{
				// MostHard walls get the bigger break effect.
				if (stageObj.m_Durability == WALL_DURABILITY.MostHard)
				{
					EffectMgr.I.PlayEffect(MAIN_EFFECT.BreakStageEffectBig, _coll.transform.position);
				}
				else
				{
					EffectMgr.I.PlayEffect(MAIN_EFFECT.BreakStageEffect, _coll.transform.position);
				}
				_coll.gameObject.SetActive(false);
				base.gameObject.SetActive(false);
			}
		}
	}
}
