/*
 * Sizes a trap's physics body by MainManager's per-type factor and moves the body under a shared
 * parent, so it lives apart from this weapon. Enabling the weapon moves the body to it and shows
 * it, and destroying the weapon destroys the body.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// トラバサミ
/// </summary>
public class WeaponSpike : MonoBehaviour {

	[SerializeField]
	private GameObject m_SpikeChild;
	private float m_BaseMass;
	[SerializeField]
	private Rigidbody2D m_SpikeRigid;
	private Vector3 m_BaseSize = Vector3.zero;

	void Start(){

		// 初めてのみ
		if( m_BaseSize == Vector3.zero){
			m_BaseSize = m_SpikeRigid.transform.localScale;
			m_BaseMass = m_SpikeRigid.mass;
		}
		
		float _size = MainManager.I.GetValue02(WEAPON_TYPE.Spike);
		m_SpikeRigid.transform.localScale = m_BaseSize * _size;
		// Example: size 2 halves the mass; the hinge anchor's y is divided by the same factor, so
		// anchor times the enlarged scale keeps its base distance.
		m_SpikeRigid.mass = m_BaseMass / _size;
		var _hinge = m_SpikeRigid.GetComponent<HingeJoint2D>();
		if( _hinge){
			var _join = _hinge.anchor;
			_join.y /= _size;
			_hinge.anchor = _join;
		}

		m_SpikeChild.transform.parent = MainBinder.I.m_SpikeParentTranf;
	}
	void OnDisable(){
	}

	void OnEnable(){

		m_SpikeChild.transform.position = transform.position;
		m_SpikeChild.SetActive( true);
	}
	void OnDestroy(){

		// Needed because the child no longer sits under this object.
		Destroy( m_SpikeChild);
	}
}
