/*
 * Spawns a copy of a bug group under a parent as soon as StartAct runs, then another every spawn
 * interval, which is shortened by a fifth on the hardest difficulty. Disabling destroys every
 * spawned group.
 */
using System.Collections;
using UnityEngine;

/// <summary>蟲蠱ボスの繭から召喚</summary>
public class AiBugSpawner : MonoBehaviour
{
	Transform m_Transf;
	[SerializeField] GameObject m_BugGroupObj;
	[SerializeField] Transform m_BugParent;
	[SerializeField] float m_SpawnInterval = 2.0f;
	
	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_SpawnInterval *= 0.8f;
		}
	}

	public void StartAct() {
		m_Transf = transform;
		StartCoroutine(SpawnBugCycle());
	}

	IEnumerator SpawnBugCycle() {
		GameObject _bugObjFirst = Instantiate(m_BugGroupObj, m_BugParent, false);
		_bugObjFirst.SetActive(true);
		while(true) {
			yield return new WaitForSeconds(m_SpawnInterval);
			GameObject _bugObj = Instantiate(m_BugGroupObj, m_BugParent, false);
			_bugObj.SetActive(true);
		}
	}

	private void OnDisable() {
		// Every child of the parent is destroyed, whichever spawn it came from.
		foreach(Transform _child in m_BugParent) {
			Destroy(_child.gameObject);
		}
	}
}
