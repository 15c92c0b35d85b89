// Stands in for the network library's behaviour base class.
namespace Photon {
    public class MonoBehaviour : UnityEngine.MonoBehaviour {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
