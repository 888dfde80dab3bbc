// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// A written stream's ToArray() passed to new PhotonStream(false, values) reads the same values back.
using System.Collections.Generic;

public class PhotonStream {
	private List<object> data;
	private int readIndex;

	public bool isWriting { get; private set; }

	public PhotonStream(bool write, object[] incomingData = null) {
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public void SendNext(object obj) {
		data.Add(obj);
	}

	public object ReceiveNext() {
		return data[readIndex++];
	}

	public object[] ToArray() {
		return data.ToArray();
	}
}
