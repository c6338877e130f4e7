/*
 * Shows another player's ship from outside updates. UpdateMultiPosisionAndRotation stores a target
 * position and angle, and LateUpdate eases the transform toward them every frame. Weapon sprites
 * live in a square grid of renderers built from the weapon parent's children. SetShipType fills
 * that grid from the ship's layout, centred in the grid; SetWeapon fills a single slot and adds a
 * cannon or saw overlay; BreakWeapon hides a slot and removes its overlays.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherPlayer : MonoBehaviour
{
    [SerializeField]
    private Transform m_PlayerMoveTransf;

    [SerializeField]
    private Transform m_PlayerRotateTransf;

    [SerializeField]
    private Transform m_WeaponSpriteParent;

    private SpriteRenderer[,] m_WeaponSpriteRArray;

    [SerializeField]
    private SpriteRenderer m_BodySpriteR;

    [SerializeField]
    private TrailRenderer m_Trail;

    [SerializeField]
    private GameObject m_CannonSpriteObj;

    [SerializeField]
    private GameObject m_SawSpriteObj;

    /// <summary>
    /// Side length of the renderer grid; layouts are centred inside this square.
    /// </summary>
    private int m_MaxSlot = 11;

    private Vector2 m_NextPos = Vector2.zero;
    private float m_NextAngle;

    public void UpdateMultiPosisionAndRotation(Vector2 _pos,float _angle)
    {
        m_NextPos = _pos;
        m_NextAngle = _angle;
    }

    private void Start()
    {
        SetSpriteArray();
    }

    void LateUpdate()
    {
        // Vector2.Lerp clamps its factor, so once 15 times the world speed reaches 1, the ship
        // snaps to the target.
        m_PlayerMoveTransf.position = Vector2.Lerp(m_PlayerMoveTransf.position, m_NextPos, 15.0f * SelnobexTime.GetWorldSpeed());
        Quaternion targetRotation = Quaternion.Euler(0, 0, m_NextAngle);
        // Turns by at most 800 degrees times the world speed per frame.
        m_PlayerMoveTransf.localRotation = Quaternion.RotateTowards(m_PlayerMoveTransf.localRotation, targetRotation, 800.0f * SelnobexTime.GetWorldSpeed());
    }

    void SetSpriteArray()
    {
        // The first index is the weapon parent's child and the second is that child's own child.
        // The grid needs at most 11 of each.
        m_WeaponSpriteRArray = new SpriteRenderer[m_MaxSlot,m_MaxSlot];

        int tWidx = 0;
        int tHidx = 0;
        foreach(Transform tW in m_WeaponSpriteParent)
        {
            foreach(Transform tH in tW)
            {
                m_WeaponSpriteRArray[tWidx, tHidx] = tH.GetComponent<SpriteRenderer>();
                tHidx++;
            }
            tHidx = 0;
            tWidx++;
        }
    }

    public void SetShipType(int _shipNo)
    {

        SHIP_TYPE tType = (SHIP_TYPE)_shipNo;

        int[,] tWeaponArray = CommonDefine.GetWeaponArray(tType);

        if( m_WeaponSpriteRArray == null)
        {
            SetSpriteArray();
        }

        // Only the first dimension is used for the centre, so the layout is treated as square.
        int tCenterIdx = tWeaponArray.GetLength(0) / 2; // 図の中心

        int tWidthCnt = tWeaponArray.GetLength(0);
        int tHeightCnt = tWeaponArray.GetLength(1);
        for ( int tWidth = 0; tWidth < tWidthCnt; tWidth++)
        {
            for(int tHeight = 0; tHeight < tHeightCnt; tHeight++)
            {
                // The centre cell is never filled.
                if( tWidth == tCenterIdx && tHeight == tCenterIdx)
                {
                    continue;
                }
                if( tWeaponArray[tWidth,tHeight] != 0)
                {
                    // Offset that centres the layout in the grid. For example, a 5-wide layout
                    // gives 5 - 2 = 3, so layout cell [2,2] lands on grid centre [5,5].
                    int tFixIdx = (m_MaxSlot / 2) - (tWeaponArray.GetLength(0) / 2);
                    int tFixedW = tHeight + tFixIdx;
                    int tFixedH = tWidth  + tFixIdx;

                    m_WeaponSpriteRArray[tFixedH, tFixedW].sprite = CommonDefine.LoadWeaponSprite((WEAPON_TYPE)tWeaponArray[tWidth, tHeight]);
                    m_WeaponSpriteRArray[tFixedH, tFixedW].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// The first grid index is Y, matching the outer children.
    /// </summary>
    public void SetWeapon(int _weaponNo,int _indexX, int _indexY,int _rota)
    {
        m_WeaponSpriteRArray[_indexY, _indexX].sprite = CommonDefine.LoadWeaponSprite((WEAPON_TYPE)_weaponNo);
        m_WeaponSpriteRArray[_indexY, _indexX].transform.localRotation = Quaternion.Euler(0, 0,_rota);
        m_WeaponSpriteRArray[_indexY, _indexX].enabled = true;

        if (_weaponNo == (int)WEAPON_TYPE.Cannon)
        {
            GameObject tObj = Instantiate(m_CannonSpriteObj, m_WeaponSpriteRArray[_indexY, _indexX].transform, false);
            Transform tTransf = tObj.transform;
            tTransf.localScale = Vector3.one;
            tTransf.localPosition = Vector3.zero;
            // The cannon overlay starts unrotated relative to its slot. The saw keeps its prefab's
            // rotation.
            tTransf.localRotation = Quaternion.Euler(0, 0, 0);
        }

        if (_weaponNo == (int)WEAPON_TYPE.Saw)
        {
            GameObject tObj = Instantiate(m_SawSpriteObj, m_WeaponSpriteRArray[_indexY, _indexX].transform, false);
            Transform tTransf = tObj.transform;
            tTransf.localScale = Vector3.one;
            tTransf.localPosition = Vector3.zero;
        }
    }

    public void BreakWeapon(int _indexX, int _indexY)
    {
        m_WeaponSpriteRArray[_indexY, _indexX].enabled = false;
        // Removes cannon or saw overlays. Destroy runs at the end of the frame, so looping while
        // destroying skips no children.
        if (m_WeaponSpriteRArray[_indexY, _indexX].transform.childCount > 0)
        {
            foreach (Transform tTransf in  m_WeaponSpriteRArray[_indexY, _indexX].transform)
            {
                Destroy(tTransf.gameObject);
            }
        }
    }

    public void visibleAllSprite(bool _vis)
    {
        // Hides or shows everything under the rotation transform at once.
        m_PlayerRotateTransf.gameObject.SetActive(_vis);
    }
}
