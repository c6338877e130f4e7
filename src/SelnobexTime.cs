using UnityEngine;

/// <summary>
/// Game time. The world speed is Time.timeScale: the game speed setting while playing, 0.6 in the
/// bomb's slow motion and 0 while paused.
/// </summary>
public static class SelnobexTime
{
    /// <summary>
    /// This frame's step for movement and timers: the frame's seconds scaled by the world speed, so
    /// speeds are per second and timers count seconds of game time.
    /// </summary>
    public static float GetWorldSpeed()
    {
        return Time.deltaTime;
    }

    public static void SetTimeScale(float _scale)
    {
        Time.timeScale = _scale;
    }

    public static float GetUnscaledDeltaTime()
    {
        return Time.unscaledDeltaTime;
    }
}
