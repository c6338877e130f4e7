/*
 * On Start, points a FollowPos component, if there is one, at the player's transform.
 */
using UnityEngine;

public class DroneFollow : MonoBehaviour 
{
	void Start ()
    {
        FollowPos _pos = GetComponent<FollowPos>();

        if (_pos)
        {
            _pos.m_TargetTransf = PlayerControler.I.GetPlayerTransf;
        }
	}
}
