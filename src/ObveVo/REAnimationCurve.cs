/*
 * Samples a Vector3 at a given time by linear interpolation between keyframes, which must be in
 * ascending time order for the scan to find the right pair. Times before the first key or after
 * the last return that key's value, and looping wraps the time first.
 */
using UnityEngine;

namespace ObveVo {
	public class REAnimationCurve {
		private REKeyframe[] m_Keys;
	
		private float maxTime;

		private bool loop;

		public REAnimationCurve (params REKeyframe[] keys) {
			this.m_Keys = keys;
			this.maxTime = keys.Length > 0 ? keys [keys.Length - 1].time : 0f;
		}
		public Vector3 Evaluate(float time) {
			if (m_Keys.Length == 0) {
				return Vector3.zero;
			}
			if (loop) {
				// Wraps non-negative times into [0, maxTime); a negative time stays negative under
				// C#'s %.
				time %= maxTime;
			}
			for (int i = 0; i < m_Keys.Length; i++) {
				if (time == m_Keys [i].time) {
					return m_Keys [i].value;
				}
				if (time < m_Keys [i].time) {
					if (i == 0) {
						return m_Keys [i].value;
					}
					// With key (0, (0,0,0)) and key (2, (4,0,0)), time 0.5 gives 0.5*(4,0,0)/2 =
					// (1,0,0).
					return (time - m_Keys [i - 1].time) * (m_Keys [i].value - m_Keys [i - 1].value) / (m_Keys [i].time - m_Keys [i - 1].time) + m_Keys [i - 1].value;
				}
			}
			return m_Keys [m_Keys.Length - 1].value;
		}

		public void EnableLoop () {
			this.loop = true;
		}
		public void DisableLoop () {
			this.loop = false;
		}
	}

}
