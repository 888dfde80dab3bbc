/*
 * Holds animation data without behaviour: an array of curves, eight ignore flags, eight more
 * curves in pCurve, a time and an AnimatorType.
 */
using UnityEngine;

namespace ObveVo {
	public class REAnimator {
		public REAnimationCurve[] curve;
		public bool[] ignoredCurve;
		public REAnimationCurve[] pCurve;

		public float time;

		public AnimatorType type;

		/// <summary>
		/// The caller's array is stored as is while the flag and pCurve arrays get eight slots, so
		/// their indexes match only for an eight-curve array.
		/// </summary>
		public REAnimator(REAnimationCurve[] curve, float time) {
			this.curve = curve;
			ignoredCurve = new bool[8];
			pCurve = new REAnimationCurve[8];
			this.time = time;
		}
		public REAnimator(float time) {
			curve = new REAnimationCurve[8];
			ignoredCurve = new bool[8];
			pCurve = new REAnimationCurve[8];
			this.time = time;
		}
		public REAnimator (float time, AnimatorType type) {
			curve = new REAnimationCurve[8];
			ignoredCurve = new bool[8];
			pCurve = new REAnimationCurve[8];
			this.time = time;
			this.type = type;
		}
	}

}
