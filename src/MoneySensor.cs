/*
 * Turns a touching collider's x scale into money, so scale 1.55 gives 15.
 */
using UnityEngine;

public class MoneySensor : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D _coll)
	{
		int value = (int)(_coll.transform.localScale.x * 10);
		MainManager.I.GetMoney(value, _coll);
	}//OnTriggerEnter
}
