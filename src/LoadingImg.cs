/*
 * Spins this object endlessly about Z by -135 degrees per second with DOTween incremental loops.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingImg : MonoBehaviour 
{		
	// Use this for initialization
	void Start () 
	{
		transform.DORotate(new Vector3(0, 0, -135),1).SetLoops(-1,LoopType.Incremental);
	}
}
