/// <summary>
/// Folders under Resources. Each path ends with '/', so callers append the file name.
/// </summary>
public static class ResourcePath
{
    public enum RESOURCE_TYPE
    {
        SeClip,
        BgmClip,
        EnvClip,
        IconDrone,
    }

    public static string GetPath(RESOURCE_TYPE _type)
    {
        switch (_type)
        {
            case RESOURCE_TYPE.SeClip: return "Sound/Se/";
            case RESOURCE_TYPE.BgmClip: return "Sound/Bgm/";
            case RESOURCE_TYPE.EnvClip: return "Sound/Env/";
            case RESOURCE_TYPE.IconDrone:
            default: return "Icon/Drone/";
        }
    }
}
