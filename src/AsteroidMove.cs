/*
 * Launches an asteroid straight at the player's position with a random speed and spin. It is
 * deactivated, not destroyed, once it is farther than ASTEROID_KILL_DISTANCE from the player.
 */
using UnityEngine;

public class AsteroidMove : MonoBehaviour {

	[SerializeField] private Rigidbody2D m_Rigid;
	private float m_Rota;

	[SerializeField]
	private float m_MoveSpeed = 5;

	[SerializeField]
	private float m_RotateSpeed = 5;

	// Use this for initialization
	void Start () {

		m_Rota = Random.Range(-1.0f, 1.0f);

		// Rigidを求めて、前に移動を起動
		Vector2 _forward = MainBinder.I.m_PlayerTransf.position - this.transform.position;
		_forward = _forward.normalized;

        // Speed is random between 1 and 4, or between 4 and 5 in main or zone mode.
        m_MoveSpeed = Random.Range(1.0f, 4.0f);

        if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
        {
            m_MoveSpeed = Random.Range(4.0f, 5.0f);
        }

        m_Rigid.velocity = _forward * m_MoveSpeed;
	}

	void FixedUpdate () {
		// 回転させてみる
		m_Rigid.MoveRotation(m_Rigid.rotation + m_Rota * m_RotateSpeed);
		
		
		var distacne = Vector2.Distance(m_Rigid.position, PlayerControler.I.GetPlayerTransf.position);

		// 遠すぎたらオブジェクトを削除する
		if(distacne > CommonDefine.ASTEROID_KILL_DISTANCE)
		{
			this.gameObject.SetActive(false);
		}
	}
	
}
