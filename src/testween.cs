/*
 * Loops a DOTween sequence on this transform forever: two moves, each followed by a turn to 180°
 * about Y, with the later turn targeting the same angle.
 */
using UnityEngine;
using DG.Tweening;

public class testween : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Sequence seq = DOTween.Sequence ();

		seq.Append (this.transform.DOMove(new Vector3(-20,0,0),60));
		seq.Append (this.transform.DORotate (new Vector3 (0, 180, 0), 8));
		
		seq.Append (this.transform.DOMove(new Vector3(100,-1,0),20));
		seq.Append (this.transform.DORotate (new Vector3 (0, 180, 0), 4));

		seq.SetLoops (-1, LoopType.Restart);
	}
}
