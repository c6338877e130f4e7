/*
 * Moves a player projectile along its local up axis in every LateUpdate, by its speed times
 * SelnobexTime.GetWorldSpeed(). Start loads the speed and the kill distance. For BouncyShot,
 * OnEnable reloads the speed and the ricochet count, so a reused object drops the speed it gained
 * from earlier bounces. BouncyShot bullets bounce off the stage bounds until their ricochets run
 * out. Every other type deactivates once it is farther from the player than the kill distance.
 */
using UnityEngine;

/// <summary>
/// プレイヤー弾
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField]
    private WEAPON_TYPE m_Type;                             // 武器種別

    [SerializeField]
    private Transform   m_Transf;

    private float m_MoveSpeed = 0;                          // 移動速度
    private float m_KillDistance = 40;                      // 消失距離
    private int m_RicochetCount = 2;                        // 跳弾回数


    private void Start()
    {
        // 速度
        m_MoveSpeed = MainManager.I.GetWeaponsBulletMoveSpeed(m_Type);

        // 消失距離
        m_KillDistance = CommonDefine.BULLET_KILL_DISTANCE;
        if (m_Type == WEAPON_TYPE.Gatling)
        {
            // Gatling shots vanish sooner: a base distance of 40 becomes 26.4.
            m_KillDistance *= 0.66f;
        }


    }

    void OnEnable()
    {
        if (m_Type == WEAPON_TYPE.BouncyShot)
        {
            m_MoveSpeed = MainManager.I.GetWeaponsBulletMoveSpeed(WEAPON_TYPE.BouncyShot);
            m_RicochetCount = (int)MainManager.I.GetValue02(WEAPON_TYPE.BouncyShot);
        }
    }

    private void LateUpdate()
    {
        // 移動(ワールド加速無視)
        Vector3 vel = m_Transf.rotation * new Vector3(0, m_MoveSpeed, 0);
        m_Transf.position += vel * SelnobexTime.GetWorldSpeed();

        
        // Only one edge is handled per frame, and each test also checks the sign of the velocity.
        // A bullet that is still outside the bound but already heading back in is therefore not
        // flipped again. For example, past the right edge with vel.x 3, vel.x becomes -3 and the
        // next frame skips that branch.
        if (m_Type == WEAPON_TYPE.BouncyShot)
        {
            // ステージ外跳ね返り
            // 右
            if (vel.x > 0 && m_Transf.position.x > StageMgr.I.StageMaxPos.x)
            {
                AddMoveSpeedBouncy();
                vel.x *= -1;
                // Only the direction is stored, in the rotation, and the next frame rebuilds the
                // velocity from it and the speed.
                transform.rotation = Quaternion.FromToRotation(Vector3.up, vel);
            }
            // 左
            else if (vel.x < 0 && m_Transf.position.x < StageMgr.I.StageMinPos.x)
            {
                AddMoveSpeedBouncy();
                vel.x *= -1;
                transform.rotation = Quaternion.FromToRotation(Vector3.up, vel);
            }
            // 上
            else if (vel.y > 0 && m_Transf.position.y > StageMgr.I.StageMaxPos.y)
            {
                AddMoveSpeedBouncy();
                vel.y *= -1;
                transform.rotation = Quaternion.FromToRotation(Vector3.up, vel);
            }
            // 下
            else if (vel.y < 0 && m_Transf.position.y < StageMgr.I.StageMinPos.y)
            {
                AddMoveSpeedBouncy();
                vel.y *= -1;
                transform.rotation = Quaternion.FromToRotation(Vector3.up, vel);
            }
        }
        else
        {
            // 距離で非表示
            float distance = Vector2.Distance(m_Transf.position, PlayerControler.I.GetPlayerTransf.position);

            if (distance > m_KillDistance)
            {
                gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 跳弾
    /// </summary>
    /// <param name="_wallNormal"></param>
    public void ReflectWall(Vector3 _wallNormal)
    {
        Vector3 vel = m_Transf.rotation * new Vector3(0, m_MoveSpeed, 0);
        Vector3 _normal = Vector3.Reflect(vel, _wallNormal);
        // Only the heading changes here; neither the speed nor the ricochet count is touched.
        transform.rotation = Quaternion.FromToRotation(Vector3.up, _normal);
    }


    /// <summary>
    /// 跳弾によるオーバーアンドアンダー、ステータスアップ
    /// </summary>
    void AddMoveSpeedBouncy()
    {
        // With the starting count of 2, the first two bounces each add 5 to the speed (2 to 1,
        // then 1 to 0). The third bounce drops the count to -1, plays the hit effect and
        // deactivates the bullet.
        m_RicochetCount--;
        if (m_RicochetCount < 0)
        {
            EffectMgr.I.PlayEffect(MAIN_EFFECT.HitSingleShot, m_Transf.position, m_Transf.rotation.eulerAngles.z);
            gameObject.SetActive(false);
        }
        else
        {
            m_MoveSpeed += 5.0f;
        }
    }

}
