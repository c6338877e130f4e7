/*
 * Steers the main camera each frame after other updates, in one of three ways chosen from
 * GameArchive's mode flags. In cockpit mode the camera snaps to a cockpit anchor, and with gyro
 * on, a child rotates by the device's roll relative to a baseline that ResetGyro records.
 * Otherwise the camera eases toward a tilt computed from positions: either the vector from the
 * player to a voyage target, or the follow target's own position.
 */
using UnityEngine;

/// <summary>
/// メインシーンのメインカメラ移動の制御を行う
/// </summary>
public class MainCameraAct : MonoBehaviour
{

  /// <summary>動かすカメラオブジェクト</summary>
  [SerializeField]
  private Transform m_CameraTransf;
  /// <summary>カメラが追いかけるオブジェクト</summary>
  [SerializeField]
  private Transform m_TargetTransf;
  /// <summary>短距離ボヤージュ中の追跡座標オブジェクト </summary>
  [SerializeField]
  private Transform m_TargetVoyageTransf;
  /// <summary>コックピット追跡座標オブジェクト </summary>
  [SerializeField]
  private Transform m_TargetCokpitTransf;
  /// <summary>コックピットモード追跡座標オブジェクト </summary>
  [SerializeField]
  private Transform m_TargetGyroTransf;
  /// <summary>カメラが動く係数</summary>
  [SerializeField]
  private float m_Rate = 1.0f;
  /// <summary>コックピットが動く係数 </summary>
  [SerializeField]
  private float m_RateVoyage = 1.0f;

  private Quaternion m_BaseGyroQuaternion = Quaternion.identity;

  // Use this for initialization
  void Start()
  {
    if (GameArchive.I.IsGyro)
    {
      ResetGyro();
    }
  }

  /// <summary>
  /// ジャイロの初期値を再設定する
  /// </summary>
  public void ResetGyro()
  {
    if (!Input.gyro.enabled) { Input.gyro.enabled = true; }
    Quaternion baseRot = Input.gyro.attitude;
    // Negating x and y converts the gyro attitude to Unity's handedness, and the 90-degree z turn
    // aligns it with the screen. Only the z angle is kept, as the zero point.
    Quaternion trans = Quaternion.Euler(0, 0, 90) * new Quaternion(-baseRot.x, -baseRot.y, baseRot.z, baseRot.w);
    m_BaseGyroQuaternion = Quaternion.Euler(0, 0, trans.eulerAngles.z);
  }

  /// <summary>
  /// コックピットモード以外の時に対象オブジェクトまでの向きにカメラを移動
  /// </summary>
  void LateUpdate()
  {
    if (GameArchive.I.IsCockpit) // コックピットモードであれば
    {
      // カメラが追跡を続けていたら止める
      if (MainBinder.I.m_MainCameraFollow.m_IsFollow)
      {
        // Cockpit mode turns off the FollowPos that otherwise moves the camera, so position and
        // rotation come only from m_TargetCokpitTransf.
        MainBinder.I.m_MainCameraFollow.m_IsFollow = false;
      }
      // ジャイロが有効ではなかったら有効化する
      if (!Input.gyro.enabled)
      {
        Input.gyro.enabled = true;
      }
      // カメラだけ動かしている
      m_CameraTransf.position = m_TargetCokpitTransf.position;
      m_CameraTransf.rotation = m_TargetCokpitTransf.rotation;
      if (GameArchive.I.IsGyro)
      {
        Quaternion gyro = Input.gyro.attitude;
        Quaternion rot = Quaternion.Euler(0, 0, 90) * new Quaternion(-gyro.x, -gyro.y, gyro.z, gyro.w);
        // Roll is measured against the ResetGyro baseline, so the device pose at reset reads as
        // zero.
        m_TargetGyroTransf.localRotation = Quaternion.Euler(0, 0, rot.eulerAngles.z - m_BaseGyroQuaternion.eulerAngles.z);
      }
    }
    else if (!GameArchive.I.IsModeMain && !GameArchive.I.IsModeZone)
    {
      Vector2 _fromPlayerToTargetVec = m_TargetVoyageTransf.position - MainBinder.I.m_PlayerTransf.position;
      // The tilt grows with the player-to-target offset: an offset of (3, -2) with rate 1 gives
      // Euler (2, 3, 0) degrees.
      Vector3 _euler = new Vector3(-_fromPlayerToTargetVec.y * m_RateVoyage, _fromPlayerToTargetVec.x * m_RateVoyage, 0);
      m_CameraTransf.rotation = Quaternion.Slerp(
          m_CameraTransf.rotation,
          Quaternion.Euler(_euler), // 普段のカメラの角度:MainCamera <- PlayerCamera
          0.8f * SelnobexTime.GetWorldSpeed()
      );
    }
    else
    {
      Vector3 _euler = new Vector3(m_TargetTransf.position.y * m_Rate, -m_TargetTransf.position.x * m_Rate, 0);
      // Slerp clamps its factor to 1, so with 10 times world speed, any speed of 0.1 or more snaps
      // straight to the target tilt. The voyage branch's 0.8 factor eases toward it instead.
      m_CameraTransf.rotation = Quaternion.Slerp(
          m_CameraTransf.rotation,
          Quaternion.Euler(_euler), // 普段のカメラの角度:MainCamera <- PlayerCamera
          10.0f * SelnobexTime.GetWorldSpeed()
      );
    }
  }

}
