/*
 * Rotates the object with the left stick of the active InControl device, and tints its material
 * while the Action1 or Action2 buttons are held.
 */
using UnityEngine;

namespace BasicExample
{
	public class BasicExample : MonoBehaviour
	{
		void Update()
		{
			var inputDevice = InControl.InputManager.ActiveDevice;

			// The rotation rate is 500 degrees per second at full deflection. For example, stick X
			// at 0.5 turns the object 250 degrees per second around the world down axis.
			transform.Rotate( Vector3.down, 500 * Time.deltaTime * inputDevice.LeftStickX, Space.World );
			transform.Rotate( Vector3.right, 500 * Time.deltaTime * inputDevice.LeftStickY, Space.World );

			Color unpressedColor = Color.white;
			Color pressedColor = Color.red;
			Color wasPressedColor = Color.green;

			Color color = inputDevice.Action1.IsPressed ? pressedColor : unpressedColor;
			Color color2 = inputDevice.Action2.IsPressed ? wasPressedColor : unpressedColor;

			// The two colours are blended half and half. Action1 alone gives (1, 0.5, 0.5), both
			// buttons give (0.5, 0.5, 0), and no button gives white.
			GetComponent<Renderer>().material.color = Color.Lerp( color, color2, 0.5f );
		}
	}
}
