/*
 * Gizmo shape choices: a wire or solid sphere and a wire or solid cube.
 */
using UnityEngine;


namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
}
