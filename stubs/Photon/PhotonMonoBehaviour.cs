// Stand-in for PUN classic's Photon.MonoBehaviour (Photon): each one made is registered to receive the PUN callbacks.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public MonoBehaviour()
        {
            PhotonStandIn.s_Behaviours.Add(this);
        }
    }
}
