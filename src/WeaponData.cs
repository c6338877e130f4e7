/*
 * Holds a placeable weapon's state: whether it sits in a grid slot, its slot indices, and hit
 * points shown as sprite transparency. Before placement, touching a WeaponSetter slot places it
 * and reports to MainManager. After placement, enemy weapons and enemy bullets each take one HP
 * unless MainManager's no-damage flags are set, and at zero MainManager is told the weapon broke.
 * In voyage mode an unplaced weapon gets a sensor pointing at it and deletes itself after a set
 * time unless placed by then.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 武器
/// </summary>
public class WeaponData : MonoBehaviour {

	/// <summary>
	/// Off for drones and core weapons, and turned on once the weapon is placed.
	/// </summary>
	public Collider2D m_MoneySensor;
	public Transform m_Transf;
	public SpriteRenderer m_SpriteR;
	private GameObject m_WeaponSensor;

	public WEAPON_TYPE m_WeaponType;
	/// <summary>
	/// Replaced in Start by the type's base value plus MainManager's bonus.
	/// </summary>
	public int m_Hp = 3;
	public bool m_IsMine = true;
	public bool m_IsSet;
	public int m_SettingIndexX;
	public int m_SettingIndexY;
	public float m_NoDamageRemain;
	[SerializeField]
	private bool m_IsDrone;

	void Start(){

		m_Transf = transform;
		// Drones and core weapons move to layer 0 with the money sensor off.
		if( m_IsDrone){
			m_MoneySensor.enabled = false;
			gameObject.layer = 0;
		}
		if( m_WeaponType == WEAPON_TYPE.Armor)
			m_Hp = (int)MainManager.I.GetValue02(m_WeaponType);
		else
			m_Hp = CommonDefine.WeaponsDurability;
		
		// The bonus stacks on top of the base, so HP can start above the value that repair checks
		// against.
		m_Hp += MainManager.I.AddWeaponHp;
		m_SpriteR = GetComponent<SpriteRenderer>();

		// 航海モード中
		if( m_IsDrone == false && m_IsSet == false && GameArchive.I.IsModeVoyage){
			m_WeaponSensor = Instantiate(MainBinder.I.m_WeaponSensorPrefab, MainBinder.I.m_VoyageSensorTransf, false);
			var _sensorEff = m_WeaponSensor.GetComponent<WeaponSensorEffect>();
			_sensorEff.SetSensor( transform, Color.white);

			// Fires once after the delay; only the m_IsSet check inside DeleteWeapon keeps a
			// weapon that was placed in time.
			Invoke( nameof(DeleteWeapon), CommonDefine.TIME_DELETE_VOYAGE_WEAPON);
		}
	}

	public void SetCoreWeapon(){
		m_MoneySensor.enabled = false;
		gameObject.layer = 0;
	}

	private void DeleteWeapon(){

		if( m_IsSet)
			return;
		
		if( m_WeaponSensor)
			Destroy( m_WeaponSensor);
		Destroy( gameObject);
	}

	public void RestoreHp( int _repairValue = -1){
		// -1 resets HP to the full base and makes the sprite opaque.
		if( _repairValue == -1){
			// 初期設定
			if( m_WeaponType == WEAPON_TYPE.Armor)
				m_Hp = (int)MainManager.I.GetValue02(m_WeaponType);
			else
				m_Hp = CommonDefine.WeaponsDurability;
			m_SpriteR.color = Color.white;
			
			return;
		}

		// 回復
		if( m_WeaponType == WEAPON_TYPE.Armor){
			// Repair does nothing while HP is at or above its base maximum (bonus HP).
			if( m_Hp >= (int)MainManager.I.GetValue02(m_WeaponType))
				return;
		}else{
			if( m_Hp >= CommonDefine.WeaponsDurability)
				return;
		}

		// Example: with a base durability of 3, HP 1 plus a repair of 1 gives 2 and an alpha of
		// 2/3.
		m_Hp += _repairValue;
		float _alpha = 1;
		if( m_WeaponType == WEAPON_TYPE.Armor)
			_alpha = m_Hp / MainManager.I.GetValue02(m_WeaponType);
		else
			_alpha = (float)m_Hp / (float)CommonDefine.WeaponsDurability;
		m_SpriteR.color = new Vector4(1, 1, 1, _alpha);
	}

	/// <summary>
	/// 敵の弾に当たって自分の武器にダメージ受けた
	/// Playerのスクリプトからよびだし
	/// </summary>
	public void DamageFromEnemyBullet(){
		// Only placed weapons take bullet damage.
		if( m_IsSet == false)
			return;

		// ダメージなし
		if( MainManager.I.IsNoDamage)
			return;

		// 無敵
		if( MainManager.I.IsMuteki)
			return;

		// ダメージあり
		if( m_Hp > 0){
			if( MainManager.I.m_NoWeaponDamage == false){
				SoundMgr.I.PlaySe( SeType.WeaponDamage);
				m_Hp --;
				EffectMgr.I.PlayEffect( MAIN_EFFECT.HitDamageWeapon,transform.position);
				// At zero the weapon is handed to MainManager; otherwise alpha shows remaining HP
				// over base, so 2 of 3 gives about 0.67.
				if( m_Hp <= 0){

					MainManager.I.RcvBreakWeapon(this);
				}else{
					float _alpha = 1;
					if( m_WeaponType == WEAPON_TYPE.Armor)
						_alpha = m_Hp / MainManager.I.GetValue02(m_WeaponType);
					else
						_alpha = (float)m_Hp / (float)CommonDefine.WeaponsDurability;
					m_SpriteR.color = new Vector4(1, 1, 1, _alpha);
				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D _coll){

		// セットして使われるとき
		if( m_IsSet){

			// ダメージなし
			if( MainManager.I.IsNoDamage)
				return;

			// 無敵
			if( MainManager.I.IsMuteki)
				return;
			
			// Only objects tagged EnemyWeapon hurt a placed weapon, one HP per contact while HP is
			// above zero.
			if( _coll.gameObject.CompareTag("EnemyWeapon") && m_Hp > 0){
				// ダメージあり
				if( MainManager.I.m_NoWeaponDamage == false){
					SoundMgr.I.PlaySe( SeType.WeaponDamage);
					m_Hp --;
					EffectMgr.I.PlayEffect( MAIN_EFFECT.HitDamageWeapon,transform.position);
					if( m_WeaponType == WEAPON_TYPE.Armor){
						// アーマー武器にあたり敵にダメージと吹き飛び
						var _attackColl = GetComponentInChildren<PlayerAttackColl>();
						if( _attackColl)
							_attackColl.GetEnemyParamAndDamage( _coll);
					}

					if( m_Hp <= 0){

						MainManager.I.RcvBreakWeapon(this);
					}else{
						float _alpha = 1;
						if( m_WeaponType == WEAPON_TYPE.Armor)
							_alpha = m_Hp / MainManager.I.GetValue02(m_WeaponType);
						else
							_alpha = (float)m_Hp / (float)CommonDefine.WeaponsDurability;
						m_SpriteR.color = new Vector4(1, 1, 1, _alpha);
					}
				}
			}
		}else{
			// 設置する前
			// 敵弾はなし
			if( _coll.gameObject.CompareTag("EnemyWeapon"))
				return;

			// 設置不可中
			if( MainManager.I.CanEquip == false)
				return;
			
			// プレイヤー以外の参加者の武器を取得しない
			var _weaponSetter = _coll.GetComponent<WeaponSetter>();
			// Only colliders that carry a WeaponSetter accept the weapon.
			if( _weaponSetter == null)
				return;
				
			m_IsSet = true;

			// Turning off the slot's collider stops a second weapon being placed there.
			_weaponSetter.SetColl(false);
			m_MoneySensor.enabled = true;
			m_SettingIndexX = _weaponSetter.m_IndexX;
			m_SettingIndexY = _weaponSetter.m_IndexY;
			
			MainManager.I.RcvSetWeapon( this, _weaponSetter.m_IndexX, _weaponSetter.m_IndexY);

			// センサー削除
			if( GameArchive.I.IsModeVoyage && m_WeaponSensor)
				Destroy( m_WeaponSensor);
		}
	}

	/// <summary>
	/// Marks the weapon as placed directly, without notifying MainManager or touching the slot's
	/// collider.
	/// </summary>
	public void SetWeapon( int _indexX, int _indexY){
		m_IsSet = true;
		m_MoneySensor.enabled = true;
		m_SettingIndexX = _indexX;
		m_SettingIndexY = _indexY;
	}
}
