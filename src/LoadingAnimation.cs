/*
 * Loops a radial fill from empty to full and back while enabled, reversing the fill direction
 * after each half-cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingAnimation : MonoBehaviour
{
    public Image image;
    private Tween tween;

    private void OnEnable()
    {
        image.fillAmount= 0;
        image.fillClockwise = true;

        // SetUpdate(true) runs the tween on unscaled time, so it keeps animating when
        // Time.timeScale is zero.
        tween = image.DOFillAmount(1, 1).SetRelative()
               .SetLoops(-1, LoopType.Yoyo).SetUpdate(true)
               .OnStepComplete(SwitchOrder);
    }

    void SwitchOrder()
    {
        image.fillClockwise = !image.fillClockwise;
    }

    private void OnDisable()
    {
        tween.Kill();
    }
}
