// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// Photon's property table: a missing key reads as null.
using System.Collections.Generic;

namespace ExitGames.Client.Photon {
	public class Hashtable : Dictionary<object, object> {
		public new object this[object key] {
			get { object value; TryGetValue(key, out value); return value; }
			set { base[key] = value; }
		}

		internal void Merge(Hashtable properties) {
			foreach (KeyValuePair<object, object> kv in properties) {
				if (kv.Value == null) {
					Remove(kv.Key);
				} else {
					base[kv.Key] = kv.Value;
				}
			}
		}
	}
}
