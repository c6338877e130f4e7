/*
 * Fade contract exposing a float Range that can be read and written.
 */
using UnityEngine;
using System;

public interface IFade
{
    float Range { get; set; }
}
