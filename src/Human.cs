/*
 * Flies a rescued figure away from its pod and lets it be collected. GoAway tweens it over 2
 * seconds to a random point 5 to 20 units away, enables the collider only when the move ends, and
 * spins it endlessly. The first qualifying trigger reports to the pod and destroys the figure.
 */
using UnityEngine;
using DG.Tweening;

public class Human : MonoBehaviour
{
  private Transform m_HumanTransf;
  private Collider2D m_Coll;
  private RescuePod m_Parent = null;

  void Start()
  {
    m_Coll = GetComponent<Collider2D>();
    m_Coll.enabled = false;

    m_HumanTransf = transform;
  }

  /// <summary>
  /// Reads m_HumanTransf cached in Start, so it must be called after Start has run.
  /// </summary>
  public void GoAway(RescuePod _parent)
  {
    m_Parent = _parent;

    Vector2 _movePos = (Vector2)m_HumanTransf.position;

    int _area = 20;
    float _distance = UnityEngine.Random.Range(5.0f, 20.0f);
    int _countIndex = UnityEngine.Random.Range(1, _area + 1);
    // 半径
    float _distributionRange = 360.0f / _area;
    // 角度を割る
    // ラジアンに変換
    float _rad = 0.0f;
    // One of 20 steps of 18 degrees is converted to radians and subtracted from 90, the same ring
    // formula EnemyMgr uses.
    _rad = 90 - _distributionRange * _countIndex * Mathf.Deg2Rad;

    _movePos.x += _distance * Mathf.Cos(_rad);
    _movePos.y += _distance * Mathf.Sin(_rad);
    m_HumanTransf.DOMove(_movePos, 2.0f).OnComplete(() => { m_Coll.enabled = true; });

    // A value of -3 to 3 turns per 10 seconds, with the sign picking the direction; 0 leaves the
    // figure unspun.
    int _loop = UnityEngine.Random.Range(-3, 4);
    m_HumanTransf.DOBlendableLocalRotateBy(new Vector3(0, 0, 360) * _loop, 10, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
  }
  private void OnTriggerEnter2D(Collider2D _coll)
  {
    // A trigger from an object named PlayerWeak is ignored; any other trigger counts as the
    // rescue, which relies on GoAway having set m_Parent.
    if (_coll.name == "PlayerWeak")
    {
      return;
    }
    m_Coll.enabled = false;
    m_Parent.RcvRescue();
    Destroy(this.gameObject);
  }
}
