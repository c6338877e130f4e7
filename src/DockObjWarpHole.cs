/*
 * Entering sets Main mode, this hole's inspector-set star system and no battle, then opens
 * difficulty selection instead of leaving directly.
 */
using UnityEngine;

public class DockObjWarpHole : MonoBehaviour
{
    [SerializeField]private STAR_SYSTEM m_StarSystem;


    private void OnTriggerEnter2D( Collider2D _coll )
    {
        GameArchive.I.SetMode( MODE.Main );
        GameArchive.I.SetStarSystem( m_StarSystem );
        GameArchive.I.SetBattle( false );
        DockFlow.I.ChangeState( DockFlow.State.SelectDifficulty );
    }
}
