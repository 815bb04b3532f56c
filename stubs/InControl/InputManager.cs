// Stand-in for InControl's InputManager: no device is attached here, so the active device is the
// keyboard-read null device (see InputDevice).
namespace InControl
{
	public static class InputManager
	{
		static readonly InputDevice nullDevice = new InputDevice( "None" );

		public static InputDevice ActiveDevice
		{
			get { return nullDevice; }
		}
	}
}
