using UnityEngine;
using DG.Tweening;

/// <summary>
/// The stage item: each hit of a player's attack counts it down, with the count shown on screen by
/// MainBinder's stage item text. At zero it gives a random item effect and goes away.
/// </summary>
public class StageItem : MonoBehaviour
{
	int m_Count;

	public void SetItem(int _num)
	{
		m_Count = _num;
		MainBinder.I.m_StageItemText.text = m_Count.ToString();
		MainBinder.I.m_StageItemFollowText.SetTarget(transform);
		MainBinder.I.m_StageItemFollowText.m_Follow = true;
	}

	/// <summary>
	/// Player's shots and weapons carry PlayerAttackColl; anything else (the ship's weak point,
	/// enemies, enemy shots) does not count.
	/// </summary>
	void OnTriggerEnter2D(Collider2D _coll)
	{
		if (m_Count <= 0 || !_coll.GetComponent<PlayerAttackColl>())
		{
			return;
		}

		m_Count--;
		SoundMgr.I.PlaySe(SeType.HitStageItem);
		MainBinder.I.m_StageItemText.text = m_Count.ToString();
		if (m_Count > 0)
		{
			return;
		}

		// ActivteStageItemEffect plays the break and get sounds and shows the log.
		MainManager.I.ActivteStageItemEffect(transform.position);
		// Only Voyage sets this; clearing it lets SpawnItem place the next item.
		StageMgr.I.m_VoyageStageItemIsEnable = false;

		transform.DOScaleX(0f, 0.3f).SetEase(Ease.InBack);
		transform.DOScaleY(10f, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
		{
			Destroy(gameObject);
		});
	}

	/// <summary>
	/// The counter goes with this item, whether it was used up or removed with the stage's
	/// weapons; a newer item that already took over the counter keeps it.
	/// </summary>
	void OnDestroy()
	{
		if (MainBinder.I.m_StageItemFollowText.m_TargetTransform == transform)
		{
			MainBinder.I.m_StageItemText.text = string.Empty;
			MainBinder.I.m_StageItemFollowText.m_Follow = false;
		}
	}
}
