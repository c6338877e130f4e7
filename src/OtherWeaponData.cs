/*
 * Serializable holder for a weapon number, its grid indices and a local angle.
 */
using UnityEngine;

[System.Serializable]
public class OtherWeaponData
{
    public int IndexY;
    public int IndexX;
    public int WeaponNo;
    public int LocalAngle;
}
