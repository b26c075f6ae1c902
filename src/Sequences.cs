/*
 * Builds one looping DOTween sequence on target: rise and turn together, then squash, while
 * sliding right throughout.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{

    public Transform target;

	// Use this for initialization
	void Start () {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.Fast));
        // Appended after the one-second joined pair, so Duration() reads 2 seconds and the
        // inserted X move spans all of it.
        mySequence.Append(target.DOScaleY(0.2f, 1));

        //insert
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
