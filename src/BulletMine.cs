/*
 * Each enable scales the mine, plays the placing sound and effect, and schedules Bomb after one
 * second. Bomb hides the sprite, enables the attack collider and plays the blast. A second
 * one-second delay then disables both the collider and the object.
 */
using UnityEngine;
using DG.Tweening;

public class BulletMine : MonoBehaviour
{
    [SerializeField]
    private Collider2D      m_AttackColl;            // 攻撃エリアコリジョン

    [SerializeField]
    private ParticleSystem  m_PrepareEffect;        // 設置時エフェクト

    [SerializeField]
    private ParticleSystem  m_BombEffect;           // 爆発エフェクト

    [SerializeField]
    private GameObject      m_SpriteObj;            // スプライト

    private Vector3         m_BaseSize = Vector3.zero;

    void OnEnable()
    {
        // The base scale is captured only on the first enable, so the rate never compounds: base 1
        // and rate 2 give scale 2 on every reuse.
        if (m_BaseSize == Vector3.zero)
        {
            m_BaseSize = transform.localScale;
        }

        float rate = MainManager.I.GetValue02(WEAPON_TYPE.Mine);
        transform.localScale = m_BaseSize * rate;

        SoundMgr.I.PlaySe(SeType.SetBomb);
        m_AttackColl.enabled = false;
        m_SpriteObj.SetActive(true);

        m_PrepareEffect.Stop();
        m_PrepareEffect.Play();

        DOVirtual.DelayedCall(1.0f, () =>
        {
            Bomb();
        }).SetUpdate(false);
    }

    /// <summary>
    /// 爆破
    /// </summary>
    private void Bomb()
    {
        // A mine that was deactivated before the delay ended does not explode.
        if (!gameObject.activeSelf)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.ActivateBomb);

        // プレハブを非表示
        m_SpriteObj.SetActive(false);

        // 攻撃を有効に
        m_AttackColl.enabled = true;

        // エフェクトを再生
        m_PrepareEffect.Stop();
        m_BombEffect.Stop();
        m_BombEffect.Play();

        DOVirtual.DelayedCall(1.0f, () =>
        {
            EndBmob();
        }).SetUpdate(false);
    }

    private void EndBmob()
    {
        // 攻撃を無効
        m_AttackColl.enabled = false;

        gameObject.SetActive(false);
    }


}
