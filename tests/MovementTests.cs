/*
 * Feeds touches to the scene. A small drag turns the menu camera, and a drag in a level turns the
 * player. Holding the joystick walks the player along x and plays a step sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MovementTests
{
    [Fact]
    public void DragTurnsTheViewJoystickWalksThatWayAndMenuCameraOrbits()
    {
        Play.Start();
        Transform menuCamera = GameObject.Find("MenuCamera").transform;
        Host.Touch(new Vector2(600, 400), new Vector2(3, 0), TouchPhase.Moved);
        Host.Step(0.1f);
        Assert.InRange(menuCamera.eulerAngles.y, 1, 30);

        Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        Transform player = Play.Player.transform;
        Vector3 start = player.position;
        Host.Touch(new Vector2(1000, 400), new Vector2(450, 0), TouchPhase.Moved);
        Host.Step(0.02f);
        // The yaw must be drag × 0.1 × sensitivity; for example, 450 pixels at a sensitivity of 2
        // gives 90 degrees.
        Assert.Equal(450 * 0.1f * Account.instance.AimingSensitivity, player.eulerAngles.y, 1);
        // The joystick is held for 1 s and released; the player must end 5 units further along x
        // with z unchanged.
        UIManager.instance.joystick.OnPointerDown(new PointerEventData { position = new Vector2(150, 250) });
        Host.Step(1f);
        UIManager.instance.joystick.OnPointerUp(null);
        Host.Step(0.1f);
        Assert.Equal(start.x + 5, player.position.x, 1);
        Assert.Equal(start.z, player.position.z, 1);
        Assert.StartsWith("Step", Play.Player.GetComponent<AudioSource>().clip.name);
        Assert.Equal(0, Host.Errors);
    }
}
