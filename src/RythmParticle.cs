/*
 * Emits pooled sprites in time with music loudness. Start builds m_PoolNum hidden sprites under
 * m_Parent. Once m_TimeSetVisualize unscaled seconds have passed, each Update while m_CanEmit is
 * set reads SoundMgr.I.VisiualizeSize into a running average and a peak. A reading above a
 * threshold between the two fires Emit and restarts the wait. Emit reuses the pool in ring order,
 * growing and spinning a sprite from zero to m_ReachSize over m_ReachTime and then hiding it.
 */
using DG.Tweening;
using UnityEngine;

public class RythmParticle : MonoBehaviour
{
	[SerializeField] float m_ReachTime;
	[SerializeField] float m_ReachSize;
	[SerializeField] int m_PoolNum = 20;
	int m_PoolCount;
	[SerializeField] Transform m_Parent;
	Transform m_ThisTransf;
	[SerializeField] Vector3 m_RotateVect = new Vector3(0, 0, 0);
	[SerializeField] GameObject m_Prefab;
	public Color[] m_MultiColor;

	[SerializeField] Sprite[] m_SpriteArray;
	SpriteRenderer[] m_PoolSpriteArray;
	Transform[] m_PoolTransfArray;

	[SerializeField] float m_TimeSetVisualize = 0.2f; // 計測周期
	[SerializeField] float m_AvgKick;
	int m_KickCount;

	float m_HighestKick;
	public bool m_CanEmit;
	float m_VisuTimer;

	void Start()
	{
		m_ThisTransf = transform;
		m_PoolSpriteArray = new SpriteRenderer[m_PoolNum];
		m_PoolTransfArray = new Transform[m_PoolNum];
		for (int i = 0; i < m_PoolNum; i++)
		{
			m_PoolSpriteArray[i] = Instantiate(m_Prefab, m_Parent, false).GetComponent<SpriteRenderer>();
			m_PoolTransfArray[i] = m_PoolSpriteArray[i].transform;
			m_PoolTransfArray[i].localPosition = Vector2.zero;
			// Later entries draw on top: with the default pool, index 0 sits at -3000 and index 19
			// at -2981.
			m_PoolSpriteArray[i].sortingOrder = -3000 + i;
			m_PoolSpriteArray[i].enabled = false;
		}
	}//Start


	public void RcvChangeMusic()
	{
		m_AvgKick = 0;
		m_KickCount = 0;
	}//RcvChangeMusic


	void Update()
	{
		if(!m_CanEmit)
		{
			return;
		}
		m_VisuTimer = m_VisuTimer + Time.unscaledDeltaTime;
		// The timer resets only on an emit, so while no reading passes the threshold every later
		// frame samples again.
		if(m_VisuTimer > m_TimeSetVisualize)
		{
			m_KickCount++;
			// Capping the count at 30 means a new reading always carries at least 1/31 of the
			// weight, so the average keeps following the music.
			if(m_KickCount > 30)
			{
				m_KickCount = 30;
			}
			float size = SoundMgr.I.VisiualizeSize;
			// An average of zero or less, as after RcvChangeMusic, reseeds both the average and
			// the peak from this reading.
			if(m_AvgKick <= 0)
			{
				m_AvgKick = size;
				m_HighestKick = size;
			}
			else
			{
				if(size > m_HighestKick)
				{
					m_HighestKick = size;
				}
				// Example: an average of 2 with a count of 3 and a reading of 6 gives (2*3+6)/4 =
				// 3.
				m_AvgKick = (m_AvgKick * (m_KickCount) + size) / (m_KickCount + 1);
			}
			// The threshold sits a quarter of the way from the average to the peak: a peak of 8
			// and an average of 4 give 5.
			float targetY = (m_HighestKick + m_AvgKick * 3) / 4;
			if(SoundMgr.I.VisiualizeSize > targetY)
			{
				m_VisuTimer = 0;
				Emit();
			}

		}
    }//Update


	void Emit()
	{
		int _no = m_PoolCount;
		float count = (1f / m_PoolNum) * _no; // count 0.00～1.00
		// DOComplete ends any tween still running on this slot before the slot is reset and
		// reused.
		m_PoolTransfArray[_no].DOComplete();
		m_PoolTransfArray[_no].localScale = Vector3.zero;
		m_PoolTransfArray[_no].position = m_ThisTransf.position;

		m_PoolSpriteArray[_no].color = Color.Lerp(StageMgr.I.GroundColor, m_MultiColor[Random.Range(0, m_MultiColor.Length)],0.5f);
		m_PoolSpriteArray[_no].enabled = true;

		m_PoolTransfArray[_no].localRotation = Quaternion.Euler(Vector3.zero);
		// SetUpdate(true) runs both tweens on unscaled time, matching the unscaled timer in
		// Update.
		m_PoolTransfArray[_no].DORotate(m_RotateVect, m_ReachTime, RotateMode.FastBeyond360).SetUpdate(true).SetEase(Ease.Linear);
		m_PoolTransfArray[_no].DOScale(m_ReachSize, m_ReachTime).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
		{
			m_PoolSpriteArray[_no].enabled = false;
		});

		m_PoolCount++;
		if(m_PoolCount >= m_PoolNum)
		{
			m_PoolCount = 0;
		}
	}//Emit


	public void ChangeSprite()
	{
		int index = Random.Range(0, m_SpriteArray.Length);
		int vect = Random.Range(0, 3);

		switch(vect)
		{
			case 0:
				m_RotateVect = Vector3.zero;
				break;
			case 1:
				m_RotateVect = new Vector3(0, 0, 22.5f);
				// Integer Range(1, 5) gives 1 to 4, so the spin is 22.5 to 90 degrees over
				// m_ReachTime in either direction, or none at all.
				m_RotateVect = m_RotateVect * Random.Range(1, 5);
				break;
			case 2:
				m_RotateVect = new Vector3(0, 0, -22.5f);
				m_RotateVect = m_RotateVect * Random.Range(1, 5);
				break;
		}

		// All pooled sprites are hidden at once, which cuts short any particle still showing.
		for(int i = 0;i < m_PoolNum;i++)
		{
			m_PoolSpriteArray[i].enabled = false;
			m_PoolSpriteArray[i].sprite = m_SpriteArray[index];
		}
		EffectMgr.I.ChangeDeathEnemyCircleSprite(m_SpriteArray[index]);
	}
}
