/*
 * Loops a two-button carousel. In each half, one rect slides out to x -125 while the other slides
 * in to 0, the departed rect snaps to x 125 for its next entry, and then the sequence holds for
 * two seconds.
 */
using DG.Tweening;
using UnityEngine;

public class PurchaseButtonAnim : MonoBehaviour
{
    [SerializeField]private RectTransform   m_NoAdsRect;
    [SerializeField]private RectTransform   m_DoubleCashRect;

    private Sequence    m_Anim;


    private void Start()
    {
        // The id lets other code address this sequence through DOTween's id-based calls.
        m_Anim = DOTween.Sequence().SetId( "PurchaseButtonAnim" )
        .Append( m_NoAdsRect.DOAnchorPosX( -125, 0.5f ) )
        .Join( m_DoubleCashRect.DOAnchorPosX( 0, 0.5f ) )
        .AppendCallback( () =>
        {
            m_NoAdsRect.anchoredPosition = new Vector2( 125f, 0 );
        } )
        .AppendInterval( 2 )
        .Append( m_DoubleCashRect.DOAnchorPosX( -125, 0.5f ) )
        .Join( m_NoAdsRect.DOAnchorPosX( 0, 0.5f ) )
        .AppendCallback( () =>
        {
            m_DoubleCashRect.anchoredPosition = new Vector2( 125f, 0 );
        } )
        .AppendInterval( 2 )
        .SetLoops( -1 );
    }

    private void Update()
    {
        
    }
}
