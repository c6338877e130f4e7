// Stand-in for PUN classic's rooms (Photon): RoomInfo, Room, RoomOptions and TypedLobby.
using ExitGames.Client.Photon;

public class RoomInfo
{
    public Hashtable CustomProperties { get; } = new Hashtable();
    public bool IsOpen { get; set; } = true;
    public int PlayerCount { get; internal set; } = 1;
}

public class Room : RoomInfo
{
    internal bool m_LocalIsMaster;

    internal Room(Hashtable properties, bool localIsMaster)
    {
        if (properties != null)
        {
            SetCustomProperties(properties);
        }
        m_LocalIsMaster = localIsMaster;
    }

    // Merges the given properties into the room's; a null value removes its key.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        // expectedValues and webForward are ignored here, and the merge always happens locally at
        // once; PUN uses expectedValues as a check-and-set on the server.
        foreach (object key in new System.Collections.Generic.List<object>(propertiesToSet.Keys))
        {
            object value = propertiesToSet[key];
            if (value == null)
            {
                CustomProperties.Remove(key);
            }
            else
            {
                CustomProperties[key] = value;
            }
        }
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
