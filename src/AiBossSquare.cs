/*
 * Drives a boss through an endless chain of randomly chosen acts, each a DOTween sequence that
 * first moves and turns it: a wall act that pushes wall children out and summons enemies, a bullet
 * act that plays a particle burst, and a laser act that pushes laser children out. Init resets the
 * pause, kills this boss's tagged sequences and calls ChangeAct. Each act's OnComplete calls
 * ChangeAct again, so the chain runs until it is killed or an act starts on an inactive object. In
 * voyage mode a sensor marker follows the boss until the player comes within 20 units.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>ボス ザコ召喚/ブルファイア/壁生成</summary>
public class AiBossSquare : MonoBehaviour
{
	[SerializeField] Transform m_Transf;
	[SerializeField] float m_MoveSpeed;
	[SerializeField] float m_SpawnInterval;			//もし決まった空間にとどまるなら、何インターバルごとになにするか
	[SerializeField] ParticleSystem m_BulletParticle;

	/// <summary>
	/// Pause used for each move. Init seeds it from m_SpawnInterval, and each act then shortens it
	/// by 0.2, kept within 3 to 10 seconds.
	/// </summary>
	float m_TempInterval;
	[SerializeField]
	float m_TimeDeffense = 4.0f;

	[SerializeField]
	float m_TimeBullet = 4.0f;

	[SerializeField]
	float m_TimeLaser = 4.0f;

	[SerializeField, HeaderAttribute("壁になる子供達")] Transform[] m_WallChild;
	[SerializeField, HeaderAttribute("そのFollowPos")] FollowPos[] m_WallChildFollow;
	[SerializeField, HeaderAttribute("レーザーになる子供達")] Transform[] m_LaserChild;
	[SerializeField, HeaderAttribute("そのFollowPos")] FollowPos[] m_LaserChildFollow;
	[SerializeField, HeaderAttribute("壁時のローカル位置")] Vector3[] m_WallPos;
	[SerializeField, HeaderAttribute("レーザー時のローカル位置")] Vector3[] m_LazerPos; 

	[SerializeField] EnemyNo[] m_ChildEnemyArray;
	int m_SpawnEnemyNoNum;
	Vector3 m_NextPos = Vector2.zero;         //次移動する座標
	Sequence m_MySequence;
	float m_NextRotate;
	GameObject m_WeaponSensor;
	/// <summary>
	/// Offset into the wall and laser position tables, 0 to 3, so the children's layout is turned
	/// by a random amount each act.
	/// </summary>
	int m_RndChildIndex;
	List<Transform> m_ChildTransfList = new List<Transform>();
	/// <summary>
	/// Per-instance DOTween id set on every sequence, so Init kills only this boss's sequences.
	/// </summary>
	string m_AnimSeq = string.Empty;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.2f;
			m_SpawnInterval *= 0.8f;
		}
		m_AnimSeq = "BossSquareAnim" + gameObject.GetInstanceID();
		m_SpawnEnemyNoNum = m_ChildEnemyArray.Length;
	}

	void OnDisable() {
		if(m_WeaponSensor) { Destroy(m_WeaponSensor); }
	}

	void Update() {
		if(GameArchive.I.IsModeVoyage && m_WeaponSensor) {
			float _dis = Vector2.Distance(m_Transf.position, PlayerControler.I.GetPlayerTransf.position);
			if(_dis < 20) { Destroy(m_WeaponSensor); }
		}
	}

	public void Init() {
		m_BulletParticle.startColor = StageMgr.I.GetCurrentStageData.m_EnemyColor;
		m_TempInterval = m_SpawnInterval;
		// Killing with complete false drops the running sequence without firing its OnComplete, so
		// no second ChangeAct chain runs beside the new one.
		if(m_MySequence != null) { DOTween.Kill(m_AnimSeq, false); }
		ChangeAct();

		if(GameArchive.I.IsModeVoyage) {
			m_WeaponSensor = Instantiate(MainBinder.I.m_WeaponSensorPrefab,
				MainBinder.I.m_VoyageSensorTransf, false);
			WeaponSensorEffect _cs = m_WeaponSensor.GetComponent<WeaponSensorEffect>();
			_cs.SetSensor(transform, Color.Lerp(Color.white, Color.red, 0.7f), 0);
		}
	}

	/// <summary>
	/// 次アクションへ
	/// </summary>
	void ChangeAct() {
		m_RndChildIndex = Random.Range(0, 4);		//いずれかの方向の壁になる
		UpdateNextPos();
		// Example: m_SpawnInterval 5 gives 4.8 on the first act, then 4.6, and so on until it
		// stays at 3.
		m_TempInterval = Mathf.Clamp((m_TempInterval -= 0.2f), 3.0f, 10.0f);        //だんだん間隔短くなる

		switch(Random.Range(0, 3)) {
			case 0: DeffenseMove(); break;
			case 1: BulletMove(); break;
			case 2: LaserMove(); break;
		};
	}

	/// <summary>
	/// 次の場所を決める
	/// </summary>
	void UpdateNextPos() {
		// Pick a point kept 10 units inside every stage edge, then cap the step from the current
		// position at m_MoveSpeed units, so m_MoveSpeed is the longest distance moved per act.
		m_NextPos.x = Random.Range(StageMgr.I.StageMinPos.x + 10.0f, StageMgr.I.StageMaxPos.x - 10.0f);
		m_NextPos.y = Random.Range(StageMgr.I.StageMinPos.y + 10.0f, StageMgr.I.StageMaxPos.y - 10.0f);
		//移動スピードに基づき、今の座標から最大限の移動場所を求める
		Vector3 _targetDir = m_NextPos - m_Transf.position;
		_targetDir = Vector2.ClampMagnitude(_targetDir, m_MoveSpeed);
		m_NextPos = m_Transf.position + _targetDir;
		// The integer range gives -3 to 2, and 0 becomes 3, so the turn is a nonzero multiple of
		// 90 degrees between -270 and 270.
		m_NextRotate = Random.Range(-3, 3);
		if(m_NextRotate == 0) { m_NextRotate = 3; }
		m_NextRotate *= 90;
	}

	/// <summary>
	/// ふさぎモード
	/// </summary>
	void DeffenseMove() {
		if(!gameObject.activeSelf) { return; }
		//0~4いずれかの壁になる
		int _wallChildNum = m_WallChild.Length;
		m_MySequence = DOTween.Sequence()
			.SetId(m_AnimSeq)
			.OnStart(() => {        //自身が動きつつ
				m_Transf
					.DOBlendableLocalRotateBy(new Vector3(0, 0, m_NextRotate), m_TempInterval + m_TimeDeffense, RotateMode.FastBeyond360)
					.SetEase(Ease.InQuad);
			})
			.Append(m_Transf.DOMove(m_NextPos, m_TempInterval).SetEase(Ease.InQuad))
			.AppendCallback(() => {     //壁になる
				for(int i = 0; i < _wallChildNum; i++) {
					// Shift child i by the random offset and wrap once. With 4 positions and
					// offset 2, the children get positions 2, 3, 0, 1.
					int _useIndex = i + m_RndChildIndex;
					if(_useIndex >= m_WallPos.Length) {
						_useIndex -= m_WallPos.Length;
					}
					m_WallChildFollow[i].m_IsFollow = false;
					m_WallChild[i].DOLocalMove(m_WallPos[_useIndex], 2.0f).SetEase(Ease.InQuart);
				}

				if(gameObject.activeSelf) {
					// Spawn 15 enemies at random points within 5 units of the boss on each axis.
					// The next callback repeats this half the defense time later.
					for(int j = 0; j < 15; j++) {
						Vector3 _spawnPos = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f), 0);
						_spawnPos += m_Transf.position;
						EnemyNo _getNum = m_ChildEnemyArray[Random.Range(0, m_SpawnEnemyNoNum)];
						EnemyMgr.I.InstanceEnemy(_getNum, _spawnPos);
					}
				}
			})
			.AppendInterval(m_TimeDeffense / 2)
			.AppendCallback(() => {
				if(gameObject.activeSelf) {
					for(int j = 0; j < 15; j++) {
						Vector3 _spawnPos = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f), 0);
						_spawnPos += m_Transf.position;
						EnemyNo _getNum = m_ChildEnemyArray[Random.Range(0, m_SpawnEnemyNoNum)];
						EnemyMgr.I.InstanceEnemy(_getNum, _spawnPos);
					}
				}
			})
			.AppendInterval(m_TimeDeffense / 2)
			.AppendCallback(() => {
				for(int i = 0; i < _wallChildNum; i++) {
					//壁を戻す
					m_WallChild[i].DOLocalMove(Vector3.zero, 1.0f).SetEase(Ease.InQuart);
				}
			})
			.AppendInterval(1.0f)
			.OnComplete(() => {
				// Following resumes only after the 1 second return tween and the 1 second wait.
				for(int i = 0; i < _wallChildNum; i++) {
					m_WallChildFollow[i].m_IsFollow = true;
				}
				ChangeAct();
			});
	}

	/// <summary>
	/// 弾撃つモード
	/// </summary>
	void BulletMove() {
		if(!gameObject.activeSelf) { return; }
		// Move and turn together over the same pause, then fire for m_TimeBullet seconds.
		m_MySequence = DOTween.Sequence()
		.SetId(m_AnimSeq)
		.Append(m_Transf.DOMove(m_NextPos, m_TempInterval).SetEase(Ease.InQuad))
		.Join(m_Transf
			.DOBlendableLocalRotateBy(new Vector3(0, 0, m_NextRotate), m_TempInterval, RotateMode.FastBeyond360)
			.SetEase(Ease.InQuad)
		)
		.AppendCallback(() => {
			SoundMgr.I.PlaySe(SeType.BossBullet);
			m_BulletParticle.Play();
		})
		.AppendInterval(m_TimeBullet)
		.OnComplete(() => {
			m_BulletParticle.Stop(); ChangeAct();
		});
	}

	/// <summary>
	/// レーザー撃つモード
	/// </summary>
	void LaserMove() {
		if(!gameObject.activeSelf) { return; }
		int _laserChildNum = m_LaserChild.Length;
		m_MySequence = DOTween.Sequence()
			.SetId(m_AnimSeq)
			.Append(m_Transf.DOMove(m_NextPos, m_TempInterval).SetEase(Ease.InQuad))     //移動
			.AppendCallback(() => {     //次子供をはしのほうへ
				if(gameObject.activeSelf) {
					// This rotation tween is started outside the sequence and lasts the pause plus
					// the laser time.
					m_Transf
					.DOBlendableLocalRotateBy(new Vector3(0, 0, m_NextRotate), m_TempInterval + m_TimeLaser, RotateMode.FastBeyond360)
					.SetEase(Ease.InQuad);
					SoundMgr.I.PlaySe(SeType.BossLaser);
					for(int i = 0; i < _laserChildNum; i++) {
						int _useIndex = i + m_RndChildIndex;
						if(_useIndex >= m_WallPos.Length) {
							_useIndex -= m_WallPos.Length;
						}
						m_LaserChildFollow[i].m_IsFollow = false;
						m_LaserChild[i].DOLocalMove(m_LazerPos[_useIndex], 3.0f).SetEase(Ease.InQuart);
					}
				}
			})
			.AppendInterval(m_TimeLaser)
			.AppendCallback(() => {     //子供を戻す
				for(int i = 0; i < _laserChildNum; i++) {
					//壁を戻す
					m_LaserChild[i].DOLocalMove(Vector3.zero, 2.0f).SetEase(Ease.InQuart);
				}
			})
			.AppendInterval(2.0f)
			.OnComplete(() => {
				for(int i = 0; i < _laserChildNum; i++) {
					m_LaserChildFollow[i].m_IsFollow = true;
				}
				ChangeAct();
			});
	}
}
