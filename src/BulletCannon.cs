/*
 * Drives a cannon shell in a straight line by setting its rigidbody velocity from its rotation in
 * each Update, until its first trigger contact. That contact stops the shell, hides the sprite,
 * plays the blast effect and enables the attack collider. A delayed call then deactivates the
 * shell 0.5 seconds later. OnEnable restores the flying state so the object can be enabled again.
 */
using UnityEngine;
using DG.Tweening;

public class BulletCannon : MonoBehaviour
{
    [SerializeField]
    private GameObject          m_SpriteObj;

    [SerializeField]
    private Collider2D          m_TriggerColl;

    [SerializeField]
    private ParticleSystem      m_BombEffect;

    [SerializeField]
    private Collider2D          m_AttackColl;

    private Rigidbody2D         m_Rigid;
    private Transform           m_Transf;
    private float               m_MoveSpeed;
    private bool                m_ActivatedBomb;


    void OnEnable()
    {
        m_SpriteObj.SetActive(true);
        m_TriggerColl.enabled = true;
        m_AttackColl.enabled = false;
        m_BombEffect.Stop();

        m_ActivatedBomb = false;
    }

    private void Start()
    {
        m_MoveSpeed = MainManager.I.GetWeaponsBulletMoveSpeed(WEAPON_TYPE.Cannon);
        m_Rigid = GetComponent<Rigidbody2D>();
        m_Transf = transform;
        // The blast size follows the weapon value: 1.5 gives the effect a scale of 1.5 on each
        // axis.
        m_BombEffect.transform.localScale = Vector3.one * MainManager.I.GetValue02(WEAPON_TYPE.Cannon);
    }


    // Update is called once per frame
    void Update()
    {
        if (m_ActivatedBomb)
        {
            return;
        }

        Vector3 vel = m_Transf.rotation * new Vector3(0, m_MoveSpeed, 0);
        m_Rigid.velocity = vel;
    }

    /// <summary>
    /// 爆弾設置
    /// </summary>
    /// <param name="_coll"></param>
    public void OnTriggerEnter2D(Collider2D _coll)
    {
        // Once the blast has started, later triggers are ignored, whether they come in the same
        // frame or later.
        if (m_ActivatedBomb)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.HitCannon);

        m_ActivatedBomb = true;
        m_Rigid.velocity = Vector2.zero;
        m_TriggerColl.enabled = false;

        m_SpriteObj.SetActive(false);

        // エフェクト
        m_BombEffect.Play();

        // 攻撃
        m_AttackColl.enabled = true;

        // 終了
        DOVirtual.DelayedCall(0.5f, () => { CannonEnd(); }).SetUpdate(false);
    }

    /// <summary>
    /// 爆弾終了
    /// </summary>
    private void CannonEnd()
    {
        m_Rigid.velocity = Vector2.zero;
        gameObject.SetActive(false);
    }



}
