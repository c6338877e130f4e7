/*
 * Holds only a global shadow switch, which starts on.
 */
using UnityEngine;

public class _2DxFX : MonoBehaviour
{
    public static bool ActiveShadow = true;
}
