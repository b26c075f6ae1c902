/*
 * Rocks the object back and forth about one local axis forever, with a DOTween yoyo rotation of
 * twice amount degrees; each swing takes length seconds and follows the ease curve. OnEnable
 * offsets the start angle and creates the tween, and OnDisable kills it.
 */
using UnityEngine;
using DG.Tweening;

public class Sea : MonoBehaviour
{
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public Axis axis = Axis.Z;
    public int amount = -2;
    public float length = 0.5f;
    Tween tween;
    Sequence sequence;
    public AnimationCurve ease;

    void OnEnable()
    {
        // Offsets the start by -amount so the yoyo of 2*amount swings evenly, e.g. amount -2
        // swings between +2 and -2, from the current local Euler angles.
        if(axis == Axis.Z)
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - amount);

        if (axis == Axis.X)
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x - amount, transform.localEulerAngles.y, transform.localEulerAngles.z);

        if (axis == Axis.Y)
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y - amount, transform.localEulerAngles.z);

        if (axis == Axis.Z)
            tween = transform.DORotate(new Vector3(0, 0, amount * 2), length).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(ease);
        
        if (axis == Axis.X)
            tween = transform.DORotate(new Vector3(amount * 2, 0, 0), length).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(ease);
        
        if (axis == Axis.Y)
            tween = transform.DORotate(new Vector3(0, amount * 2, 0), length).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(ease);
    }

    /// <summary>
    /// Killing the tween leaves the object at its current angle, and the next OnEnable offsets
    /// again from that angle.
    /// </summary>
    void OnDisable()
    {
        tween.Kill();
    }
}
