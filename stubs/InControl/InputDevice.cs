// Stand-in for InControl's InputDevice: the controls the game reads, fed by the start's keys
// (UnityEngine.Input): left stick = arrow keys, Action1 = Return, Action2 = Backspace, Action3 = Space,
// Action4 = Tab, bumpers = PageUp/PageDown, triggers = Home/End, Command = Escape.
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		public string Name { get; protected set; }

		public InputControl LeftStickX { get; protected set; }
		public InputControl LeftStickY { get; protected set; }
		public InputControl Action1 { get; protected set; }
		public InputControl Action2 { get; protected set; }
		public InputControl Action3 { get; protected set; }
		public InputControl Action4 { get; protected set; }
		public InputControl LeftBumper { get; protected set; }
		public InputControl RightBumper { get; protected set; }
		public InputControl LeftTrigger { get; protected set; }
		public InputControl RightTrigger { get; protected set; }
		public InputControl Command { get; protected set; }

		// Any of the buttons above (not the stick).
		public InputControl AnyButton { get; protected set; }

		// The left stick as a direction.
		public TwoAxisInputControl Direction { get; protected set; }

		public InputDevice( string name )
		{
			Name = name;
			LeftStickX = new InputControl( new[] { KeyCode.RightArrow }, new[] { KeyCode.LeftArrow } );
			LeftStickY = new InputControl( new[] { KeyCode.UpArrow }, new[] { KeyCode.DownArrow } );
			Action1 = new InputControl( KeyCode.Return );
			Action2 = new InputControl( KeyCode.Backspace );
			Action3 = new InputControl( KeyCode.Space );
			Action4 = new InputControl( KeyCode.Tab );
			LeftBumper = new InputControl( KeyCode.PageUp );
			RightBumper = new InputControl( KeyCode.PageDown );
			LeftTrigger = new InputControl( KeyCode.Home );
			RightTrigger = new InputControl( KeyCode.End );
			Command = new InputControl( KeyCode.Escape );
			AnyButton = new InputControl( new[] {
				KeyCode.Return, KeyCode.Backspace, KeyCode.Space, KeyCode.Tab, KeyCode.PageUp,
				KeyCode.PageDown, KeyCode.Home, KeyCode.End, KeyCode.Escape }, new KeyCode[0] );
			Direction = new TwoAxisInputControl( LeftStickX, LeftStickY );
		}
	}
}
