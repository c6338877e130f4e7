/*
 * Applies bomb damage to the enemy that owns a struck "EnemyWeak" collider, found by walking up
 * its parents. Bosses lose a tenth of max hp and pirates or elites lose half, integer-divided, so
 * a max hp of 95 takes 9 from a boss hit. All others take GetBombDamage, with a hit effect when
 * Damage returns false.
 */
using UnityEngine;

public class PlayerAttackCollBomb : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D _coll)
	{
		if(_coll.gameObject.CompareTag("EnemyWeak"))
		{
			EnemyCommonParam param = _coll.GetComponent<EnemyCommonParam>();
			Transform paramTransf = _coll.transform;
			while (!param)
			{	// OnTriggerはEnemyCommonParamでは拾えないので
				paramTransf = paramTransf.transform.parent;
				if(!paramTransf)
				{
					return;
				}
				param = paramTransf.GetComponent<EnemyCommonParam>();
			}

			if (param)
			{
				if(CommonDefine.IsBoss(param.MyEnmeyNo))
				{
					int damageValue = param.m_MaxHp / 10;
					param.Damage(damageValue);
				}
				else if(param.MyEnmeyNo == EnemyNo.Pirate || CommonDefine.IsElite(param.MyEnmeyNo))
				{
					int damageValue = param.m_MaxHp / 2;
					param.Damage(damageValue);
				}
				else if (!param.Damage(MainManager.I.GetBombDamage()))
				{
					EffectMgr.I.PlayEffect(MAIN_EFFECT.HitSingleShot, transform.position, transform.rotation.eulerAngles.z);
				}
			}
		}
	}
}
