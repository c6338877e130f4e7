/*
 * Resolves a hit from a player weapon according to m_Type. Against "Wall", only the shot types
 * react: they play a hit effect and deactivate themselves. Against "StageObj", the heavy types
 * take weapon damage off the object's hp and break it at zero, with an effect picked by asteroid
 * or durability, while the light shots vanish. Against "EnemyWeak", it walks up to the owning
 * EnemyCommonParam and deals weapon damage there.
 */
using UnityEngine;

public class PlayerAttackColl : MonoBehaviour
{
	[SerializeField] public WEAPON_TYPE m_Type;

	void OnTriggerEnter2D(Collider2D _coll)
	{
		if(_coll.gameObject.CompareTag("Wall"))	// 外壁
		{
			if(m_Type == WEAPON_TYPE.SingleShot || m_Type == WEAPON_TYPE.DubbleShot || m_Type == WEAPON_TYPE.Gatling)
			{
				if(m_Type == WEAPON_TYPE.Gatling)
				{
					// Range(0, 4) returns 0 to 3, so a Gatling shows the effect on about one wall
					// hit in four.
					if(Random.Range(0, 4) == 0)
					{
						EffectMgr.I.PlayEffect(MAIN_EFFECT.HitSingleShot, transform.position, transform.rotation.eulerAngles.z);
					}
				}
				else
				{
					EffectMgr.I.PlayEffect(MAIN_EFFECT.HitSingleShot, transform.position, transform.rotation.eulerAngles.z);
				}
				gameObject.SetActive(false);
			}
		}
		else if (_coll.gameObject.CompareTag("StageObj"))
		{
			if(m_Type == WEAPON_TYPE.Mine || m_Type == WEAPON_TYPE.ShotGun || m_Type == WEAPON_TYPE.Spike || m_Type == WEAPON_TYPE.Missile || m_Type == WEAPON_TYPE.Cannon)
			{
				StageObj stageObj = _coll.GetComponent<StageObj>();
				if(stageObj)
				{
					// While m_IronWalls is set no damage is dealt, but the hp check below still
					// runs, so an object already at zero or below still breaks.
					if(!MainManager.I.m_IronWalls)
					{
						stageObj.m_Hp -= MainManager.I.GetWeaponsDamage(m_Type);
					}
					if(stageObj.m_Hp <= 0)
					{
						if(GameArchive.I.IsCoop)
						{
							MultiCoopMgr.I.SendDestroyWall(_coll.transform.position);
						}
                        
						if(stageObj.m_IsAsteroid)
						{
							EffectMgr.I.PlayEffect(MAIN_EFFECT.BreakAsteroid, _coll.transform.position);
						}
						else if(stageObj.m_Durability == WALL_DURABILITY.MostHard)
						{
							EffectMgr.I.PlayEffect(MAIN_EFFECT.BreakStageEffectBig, _coll.transform.position);
						}
						else
						{
							EffectMgr.I.PlayEffect(MAIN_EFFECT.BreakStageEffect, _coll.transform.position);
						}
						
						stageObj.gameObject.SetActive(false);
					}
				}
			}
			// BouncyShot is missing from the wall case above, so it stays active on wall hits but
			// vanishes on stage objects.
			if(m_Type == WEAPON_TYPE.SingleShot || m_Type == WEAPON_TYPE.DubbleShot || m_Type == WEAPON_TYPE.BouncyShot || m_Type == WEAPON_TYPE.Gatling)
			{
				EffectMgr.I.PlayEffect(MAIN_EFFECT.HitSingleShot, transform.position, transform.rotation.eulerAngles.z);
				gameObject.SetActive(false);
			}
		}
		else if(_coll.gameObject.CompareTag("EnemyWeak"))
		{
			GetEnemyParamAndDamage(_coll);
		}
	}//OnTriggerEnter2D


	public void GetEnemyParamAndDamage(Collider2D _coll)
	{
		EnemyCommonParam param = _coll.GetComponent<EnemyCommonParam>();
		Transform paramTransf = _coll.transform;
		// Climbs the parent chain until some transform carries EnemyCommonParam, and gives up
		// without damage if the root is passed.
		while (!param)
		{	// OnTriggerはEnemyCommonParamでは拾えないので
			paramTransf = paramTransf.transform.parent;
			if(!paramTransf)
			{
				return;
			}
			param = paramTransf.GetComponent<EnemyCommonParam>();
		}

		SendDamage(param);
	}//GetEnemyParamAndDamage

	public void SendDamage(EnemyCommonParam _param)
	{
		// The stun and the hit effect run only when Damage returns false.
		if (_param && !_param.Damage(MainManager.I.GetWeaponsDamage(m_Type)))
		{
			// Bosses and elites are left out of the stun.
			if (m_Type == WEAPON_TYPE.Saw && !CommonDefine.IsBoss(_param.MyEnmeyNo) && !CommonDefine.IsElite(_param.MyEnmeyNo))
			{
				_param.Stun(0.3f); // ノコギリ系武器は相手を怯ませる
			}
			EffectMgr.I.PlayEffect(MAIN_EFFECT.HitSingleShot, transform.position, transform.rotation.eulerAngles.z);
		}
		WeaponParam weaponParam = MasterData.I.GetWeaponParam(m_Type);
		// With no weapon parameters the shot stays active.
		if (weaponParam == null)
		{
			return;
		}

		if(!weaponParam.IsPanetrate)
		{	// 貫通しない武器は、ここで消える
			// Range(0, 100) yields 0 to 99, so a rate of 20 lets a single shot pass through about
			// one hit in five.
			if(m_Type == WEAPON_TYPE.SingleShot && MainManager.I.m_SinglePenetrate && Random.Range(0, 100) < CommonDefine.SINGLE_PENETRATE_RATE)
			{	// 貫通しない武器も貫通の権利(確率)
				return;
			}
			gameObject.SetActive(false);
		}
	}//SendDamage
}
