// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
