/*
 * Runs the scene's effect and tween objects for set lengths of time and checks their transforms, a
 * light's intensity and printed output. It then starts a game to check the loading screen, and
 * fires to check the muzzle flash. Steps add up, so each expected value depends on the total time
 * stepped before it.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// Allows 0.01 of distance and puts the actual position in the failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "at " + actual);
    }

    static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    [Fact]
    public void EffectsAndTweenExamplesMoveLoadingScreenAnimatesAndMuzzleFlashes()
    {
        Play.Start();
        Transform sea = Find("Sea"), sequence = Find("SequenceTarget");
        Light flash = Find("Lightning").GetComponent<Light>();
        // The sea is rotated while inactive and then reactivated; after 0.5 s its y must still be
        // 40 and its z tilt -2 degrees.
        sea.gameObject.SetActive(false);
        sea.localEulerAngles = new Vector3(0, 40, 0);
        sea.gameObject.SetActive(true);

        Host.Step(0.5f);
        Assert.Equal(40, sea.localEulerAngles.y, 2);
        // DeltaAngle maps the stored z, which lies in 0..360, into -180..180, so a tilt of 358
        // reads as -2.
        Assert.Equal(-2, Mathf.DeltaAngle(0, sea.localEulerAngles.z), 2);
        Host.Step(0.5f);
        Near(new Vector3(-2, 2, 0), Find("CubeA").position);
        Near(new Vector3(1, 2, 0), Find("CubeB").position);
        Near(new Vector3(2, 2, 0), sequence.position);
        Assert.Equal(135, sequence.eulerAngles.y, 2);

        // Printed captures what the one-second step writes to the console.
        Assert.Contains("Lightning: bolt", Play.Printed(() => Host.Step(1)));
        Near(new Vector3(4, 2, 0), sequence.position);
        Assert.Equal(0.2f, sequence.localScale.y, 2);
        Assert.Equal(20, Find("Plateau").eulerAngles.y, 1);
        Assert.Equal(1, flash.intensity);
        Host.Step(1.2f);
        Assert.Equal(2.4f, flash.intensity, 1);
        // The intensity checks that follow run after this 0.1 s off and on, with time continuing
        // from the earlier steps.
        flash.gameObject.SetActive(false);
        Host.Step(0.1f);
        flash.gameObject.SetActive(true);
        Host.Step(3.4f);
        Assert.Equal(0.9f, flash.intensity, 1);
        Host.Step(0.5f);
        Assert.True(flash.intensity < 0.2f);

        // HideMenu then StartGame starts a level. After 0.5 s the loading screen must show a tip
        // from its list and a fill near half, and it must be gone 1 s later.
        MenuManager.instance.HideMenu();
        GameManager.instance.StartGame();
        Host.Step(0.5f);
        GameObject loading = LoadingScreen.Instance.LoadingScreenObject;
        Assert.True(loading.activeSelf);
        LoadingScreenTip tip = loading.GetComponentInChildren<LoadingScreenTip>();
        Assert.Contains(tip.textContainer.text, tip.LoadingTips);
        Assert.Equal(0.5f, loading.GetComponentInChildren<LoadingAnimation>().image.fillAmount, 1);
        Host.Step(1);
        Assert.False(loading.activeSelf);

        GameObject muzzle = Play.Player.myCustomization.WeaponModels[0].GetComponent<WeaponModel>().Muzzle.gameObject;
        UIManager.instance.PressFire();
        // After 0.04 s the flash must show, and a further 0.1 s must hide it again.
        Host.Step(0.04f);
        Assert.True(muzzle.activeSelf);
        Host.Step(0.1f);
        Assert.False(muzzle.activeSelf);
        Assert.Equal(0, Host.Errors);
    }
}
