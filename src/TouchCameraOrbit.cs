/*
 * Rotates the object from single-finger drags. Horizontal drags add to a yaw speed h that loses
 * 10% each frame and is applied around world up. Vertical drags pitch the object directly around
 * its local x axis. Pitch is then held between 20 and 88 degrees. Touches in the bottom fifth or
 * the top eleventh of the screen are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchCameraOrbit : MonoBehaviour
{
	float h = 0;
	float v = 0;
	float newHorizontal;

	public float horizontalSpeed = 1.0f;
	public float verticalSpeed = 1.0f;

	public int MaxSMoveSpeed = 4;

	private Vector3 delta = Vector3.zero;
	private Vector3 lastPos = Vector3.zero;

	private float lastVertical = -1;

	void OnEnable()
	{
		int standardScreenWidth = 1200;
		// Speed scales with width relative to 1200. At width 600 the multiplier is 2, giving 0.5.
		// At width 2400 the result would be 2, which is clamped to 1.
		float screenWidthMultiplier = (float)standardScreenWidth / Screen.width;
		newHorizontal = Mathf.Clamp((horizontalSpeed / screenWidthMultiplier), 0.25f, 1);
	}
	
	void Update ()
	{
		float ignoreHeight = Screen.height / 5f;

        //Works as fading a smaller speed
        h = h * 0.9f;

		transform.Rotate(0, h, 0, Space.World);

		 //Look for touch
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			//if the touch began in the lowest 1/5 of the screen, the player is looking at his bag of buttons, ignore.
			if(touch.position.y < ignoreHeight)
			{
				// Returning here also skips the pitch clamp at the end of this frame.
				return;
			}
			else if(touch.position.y > Screen.height - Screen.height / 11)
			{
				return;
			}

			if(touch.phase == TouchPhase.Moved)
			{
				delta = touch.deltaPosition;

				// Each axis is capped at ±MaxSMoveSpeed, so one frame pitches by at most
				// verticalSpeed × 4.
				if(delta.y > MaxSMoveSpeed)
				{
					delta.y = MaxSMoveSpeed;
				}
				if(delta.y < -MaxSMoveSpeed)
				{
					delta.y = -MaxSMoveSpeed;
				}
				
				if(delta.x > MaxSMoveSpeed)
				{
					delta.x = MaxSMoveSpeed;
				}
				if(delta.x < -MaxSMoveSpeed)
				{
					delta.x = -MaxSMoveSpeed;
				}
				
				// Only the sign of the drag is used. At 60 fps with newHorizontal 0.5, each moved
				// frame adds about 0.83 to the yaw speed.
				h += newHorizontal * (Time.deltaTime * 100 * System.Math.Sign(delta.x));
				v = verticalSpeed * delta.y;
				transform.Rotate(-v, 0, 0, Space.Self);
				lastVertical = Mathf.Sign(delta.y);
			}
		}
		
		// eulerAngles.x lies in 0 to 360, so an upward tilt that reads as 350 is greater than 88
		// and is set to 88. Roll is also reset to 0.
		if (transform.eulerAngles.x < 20)
		{
			transform.eulerAngles = new Vector3(20, transform.rotation.eulerAngles.y, 0);
		}
		else if (transform.eulerAngles.x > 88)
		{
			transform.eulerAngles = new Vector3(88, transform.rotation.eulerAngles.y, 0);
		}
	}
}
