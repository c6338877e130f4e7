/*
 * A trigger tagged "EnemyWeapon" touching this counts as a player miss.
 */
using UnityEngine;

public class PlayerWeak : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D _coll)
	{
		if(_coll.gameObject.CompareTag("EnemyWeapon"))
		{
			MainManager.I.RcvPlayerMiss();
		}
	}//OnTriggerEnter
}
