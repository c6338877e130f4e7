/*
 * Serialization choices for transforms and rigidbodies, plus the interface whose method writes or
 * reads state through a PhotonStream.
 */
using ExitGames.Client.Photon;


public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}

public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}



public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
