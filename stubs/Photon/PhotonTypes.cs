// Stand-in for PUN classic's small types (Photon): PhotonPlayer, PhotonTargets, PunRPC, PhotonStream, PhotonMessageInfo.
using System;

public class PhotonPlayer
{
}

public enum PhotonTargets
{
    Others
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonStream
{
}

public struct PhotonMessageInfo
{
}
