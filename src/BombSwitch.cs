/*
 * Any 2D trigger entering this object activates the linked StageBomb.
 */
using UnityEngine;

/// <summary>
/// 画面上の爆弾のスイッチをオンオフするクラス
/// </summary>
public class BombSwitch : MonoBehaviour {

    [SerializeField]
    private StageBomb m_StageBomb;

	void OnTriggerEnter2D() {
        m_StageBomb.RcvActivateBomb();
    }
}
