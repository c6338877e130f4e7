/*
 * Runs a rescue point that holds four humans. Start places a yellow weapon-sensor marker, and the
 * first trigger entry destroys that marker and spawns an enemy group. While something stays
 * inside, a timer of 5 drains each frame by GetWorldSpeed. Each time it runs out, the next human
 * leaves, from index 3 down to 0, and enemies spawn after the second and fourth departures. Each
 * RcvRescue adds score, and from the fourth one on the pod shrinks away, scatters money and is
 * destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class RescuePod : MonoBehaviour
{
	[SerializeField] private Transform m_RescueBar;
	private int m_RescueCount = 4;
	private float m_RescueTime = 5f;
	private int m_RescuedCount;
	[SerializeField] private Human[] m_Human;
	private Transform m_Transf;
	private GameObject m_WeaponSensor;
	private bool m_InSensor;

	private void Start()
	{
		m_Transf = transform;
		m_WeaponSensor = Instantiate(MainBinder.I.m_WeaponSensorPrefab, MainBinder.I.m_VoyageSensorTransf);
		WeaponSensorEffect sensor = m_WeaponSensor.GetComponent<WeaponSensorEffect>();
		sensor.SetSensor(transform, Color.yellow, 20f);
	}

	void Update()
    {
        if(m_InSensor && m_RescueCount > 0)
		{
			m_RescueTime -= SelnobexTime.GetWorldSpeed();
			if(m_RescueTime < 0)
			{
				m_RescueTime = 5f;
				m_RescueCount--;
				m_Human[m_RescueCount].GoAway(this);
				// Counts of 2 and 0 are reached after the second and fourth departures.
				if(m_RescueCount == 0 || m_RescueCount == 2)
				{
					StageMgr.I.SpawnVoyageEnemyGroup();
				}
			}
			else
			{
				Vector3 newSize = m_RescueBar.localScale;
				// The bar width follows the time left: 2.5 left gives an x scale of 0.5.
				newSize.x = m_RescueTime / 5;
				m_RescueBar.localScale = newSize;
			}
		}
	}//Update


	void OnTriggerEnter2D()
	{
		if(!m_InSensor)
		{
			// The marker is gone after the first entry, so this spawn happens once.
			if(m_WeaponSensor)
			{
				StageMgr.I.SpawnVoyageEnemyGroup();
				Destroy(m_WeaponSensor);
			}
			m_InSensor = true;
		}
	}//OnTriggerEnter2D


	void OnTriggerExit2D()
	{
		if(m_InSensor)
		{
			m_InSensor = false;
		}
	}//OnTriggerExit2D

	
	public void RcvRescue()
	{
		LocalDataMgr.I.m_GameData.m_RescueNum++;
		MainManager.I.DirectAddMainScore(CommonDefine.HUMAN_SCORE_VALUE);
		UiMainPlayerLog.I.SetLog("Thank you!\nSCORE +" + CommonDefine.HUMAN_SCORE_VALUE, 3);
		SoundMgr.I.PlaySe(SeType.Rescue);
		m_RescuedCount++;
		if(m_RescuedCount >= 4)
		{
			m_Transf.DOScaleX(20, 0.3f).SetEase(Ease.InBack);
			m_Transf.DOScaleY(0, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
			{// 救助完了
				// With four rescued this makes 24 drops of HUMAN_VALUE / 6 each, scattered within
				// 3 units of the pod.
				for(int i = 0; i < m_RescuedCount * 6; i++)
				{
					Vector2 rPos = new Vector2(m_Transf.position.x + Random.Range(-3f, 3f), m_Transf.position.y + Random.Range(-3f, 3f));
					MainManager.I.SpawnMoney(EnemyNo.None, rPos, CommonDefine.HUMAN_VALUE / 6, false);
				}
				Destroy(m_WeaponSensor);
				Destroy(gameObject);
			});
		}
	}//RcvRescue
}
