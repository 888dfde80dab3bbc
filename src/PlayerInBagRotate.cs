/*
 * Turns this object 180 degrees about Y every three seconds, looping forever so it keeps spinning.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerInBagRotate : MonoBehaviour
{
	void Start ()
	{
	    gameObject.transform.DORotate (new Vector3 (0, 180, 0), 3, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
	}
	
	
}
