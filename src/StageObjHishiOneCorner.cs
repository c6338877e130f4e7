/*
 * Randomly flips the object at start: X and Y each independently get 0 or 180 degrees, giving four
 * orientations.
 */
using UnityEngine;

public class StageObjHishiOneCorner : MonoBehaviour
{
	void Start()
	{
		bool rot_horizon = ( Random.Range( 0, 2 ) == 1 );
		bool rot_vertical = ( Random.Range( 0, 2 ) == 1 );
		float rot_x = 0f; float rot_y = 0f;

		if( rot_horizon )
			rot_x = 180f;

		if( rot_vertical )
			rot_y = 180;

		transform.localRotation = Quaternion.Euler( rot_x, rot_y, 0f );
	}
}
