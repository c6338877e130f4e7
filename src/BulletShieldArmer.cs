using UnityEngine;

/// <summary>
/// シールドアーマー
/// </summary>
public class BulletShieldArmer : MonoBehaviour
{
    [SerializeField]
    private WeaponData  m_WeaponData;

    /// <summary>
    /// 敵弾丸に対するダメージ処理
    /// </summary>
    public void Damage()
    {
        // All shield damage goes to the shared weapon data, so no count is kept per bullet.
        m_WeaponData.DamageFromEnemyBullet();
    }

}
