// Stand-in for PUN classic's PhotonView (Photon): RPCs sent to Others are kept in PhotonStandIn.SentRpcs.
using UnityEngine;

public class PhotonView : Behaviour
{
    public PhotonView()
    {
        PhotonStandIn.s_Views.Add(this);
    }

    // As in PUN, an RPC goes out only from inside a room.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (PhotonNetwork.room != null)
        {
            PhotonStandIn.s_SentRpcs.Add((methodName, parameters));
        }
    }
}
