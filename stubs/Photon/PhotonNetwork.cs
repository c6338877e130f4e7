// Stand-in for PUN classic's PhotonNetwork (Photon): an in-process game server; callbacks come in the next frame.
using ExitGames.Client.Photon;

public static class PhotonNetwork
{
    public static bool offlineMode
    {
        get { PhotonStandIn.Fresh(); return PhotonStandIn.s_OfflineMode; }
        set { PhotonStandIn.Fresh(); PhotonStandIn.s_OfflineMode = value; }
    }

    public static Room room
    {
        get { PhotonStandIn.Fresh(); return PhotonStandIn.s_Room; }
    }

    public static bool isMasterClient
    {
        get { return offlineMode || (room != null && room.m_LocalIsMaster); }
    }

    // There is no master server step: the lobby is joined at once.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        PhotonStandIn.Fresh();
        PhotonStandIn.s_Connected = true;
        PhotonStandIn.Post("OnJoinedLobby");
        return true;
    }

    public static bool JoinRandomRoom()
    {
        return JoinRandomRoom(null, 0);
    }

    // Only an open room made by PhotonStandIn.OpenRoom can be found.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        // expectedMaxPlayers is ignored here. In PUN, a nonzero value only matches rooms with that
        // maximum number of players.
        PhotonStandIn.Fresh();
        Room found = PhotonStandIn.s_OpenRoom;
        if (found != null && found.IsOpen && expectedCustomRoomProperties != null)
        {
            foreach (var pair in expectedCustomRoomProperties)
            {
                if (!Equals(found.CustomProperties[pair.Key], pair.Value))
                {
                    found = null;
                    break;
                }
            }
        }
        if (found == null || !found.IsOpen)
        {
            PhotonStandIn.Post("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
            return true;
        }
        PhotonStandIn.s_OpenRoom = null;
        found.PlayerCount = 2;
        PhotonStandIn.s_Room = found;
        PhotonStandIn.Post("OnJoinedRoom");
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
    {
        // roomName, typedLobby and expectedUsers are ignored here, unlike PUN, where they name the
        // room, pick its lobby and reserve slots.
        PhotonStandIn.Fresh();
        PhotonStandIn.s_Room = new Room(roomOptions.CustomRoomProperties, true);
        PhotonStandIn.Post("OnCreatedRoom");
        PhotonStandIn.Post("OnJoinedRoom");
        return true;
    }

    public static void Disconnect()
    {
        PhotonStandIn.Fresh();
        if (!PhotonStandIn.s_Connected)
        {
            return;
        }
        PhotonStandIn.s_Connected = false;
        PhotonStandIn.s_Room = null;
        PhotonStandIn.Post("OnDisconnectedFromPhoton");
    }
}
