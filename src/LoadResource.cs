using UnityEngine;

/// <summary>
/// Loads assets from Resources by path.
/// </summary>
public static class LoadResource
{
    public static T LoadAt<T>(string _path) where T : Object
    {
        return Resources.Load<T>(_path);
    }
}
