/*
 * Turns this object each frame so that its local up axis points at the target given to SetSensor,
 * and can narrow the particle arc.
 */
using UnityEngine;

public class WeaponSensorEffect : MonoBehaviour {
	[SerializeField]
	private Transform m_TargetTransf;
	[SerializeField]
	private ParticleSystem m_Effect;
	private Transform m_Transf;
	private float m_BaseParticleAngle = 90;


	public void SetSensor( Transform _target, Color _effectColor, float _offset = 0){

		m_Transf = transform;
		m_TargetTransf = _target;
		m_Effect.startColor = _effectColor;
		// 拡縮
		if( _offset != 0){
			var _shape = m_Effect.shape;
			_shape.arc = _offset;	
			_shape.rotation = new Vector3( 0, 0, m_BaseParticleAngle - _offset / 2);
		}
	}

	void Update(){
		if( m_TargetTransf == null || m_Transf == null)
			return;
		
		var _distance = m_TargetTransf.position - m_Transf.position;
		// Atan2 measures from +X; subtracting 90 aims +Y at the target instead.
		var _angle = Mathf.Atan2(_distance.y, _distance.x) * Mathf.Rad2Deg - 90;
		m_Transf.localRotation = Quaternion.AngleAxis( _angle, Vector3.forward);
	}
}
