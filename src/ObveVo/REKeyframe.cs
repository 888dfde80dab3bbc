/*
 * Pairs a time with a Vector3 value; the constructor's angle argument becomes value.
 */
using UnityEngine;

namespace ObveVo {
	public class REKeyframe {
		public float time;
		public Vector3 value;

		public REKeyframe(float time, Vector3 angle) {
			this.time = time;
			this.value = angle;
		}
	}

}
