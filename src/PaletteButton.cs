/*
 * A palette swatch button. SetColor records a palette index and paints its images from
 * GameArchive.I.m_PaletteArray, and a press sends that index with this transform to
 * UiSelectPalette.I.ChangeDockColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaletteButton : MonoBehaviour
{
    //メンバ変数
    [SerializeField]private Image[] m_ColorImageArray;


    [SerializeField]private int m_PaletteNo;


    //-----------------------------------
    //パレット設定用。
    //-----------------------------------
    public void SetColor( int _paletteNo )
    {
        m_PaletteNo = _paletteNo;
        PaletteData paletteData = GameArchive.I.m_PaletteArray[_paletteNo];

        // Image slots map by position: 0 is ground, 1 is player and 2 is enemy. Any image past
        // index 2 keeps its color, and with fewer images, fewer colors are set.
        for ( int i = 0 ; i < m_ColorImageArray.Length ; i++ )
        {
            switch ( i )
            {
                case 0:
                    m_ColorImageArray[i].color 
                        = paletteData.m_GroundColor;
                    break;
                case 1:
                    m_ColorImageArray[i].color 
                        = paletteData.m_PlayerColor;
                    break;
                case 2:
                    m_ColorImageArray[i].color 
                        = paletteData.m_EnemyColor;
                    break;
            }
        }
    }


    //-----------------------------------
    //ボタン押下処理
    //-----------------------------------
    public void PushThisPalettteButton()
    {
        UiSelectPalette.I.ChangeDockColor( m_PaletteNo, transform );
    }
}
