// Stand-in for InControl's InputControl: one button or axis, read from keys of UnityEngine.Input
// (positive keys give +1, negative keys -1).
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		readonly KeyCode[] positive;
		readonly KeyCode[] negative;

		public InputControl( KeyCode key ) : this( new[] { key }, new KeyCode[0] )
		{
		}

		public InputControl( KeyCode[] positive, KeyCode[] negative )
		{
			this.positive = positive;
			this.negative = negative;
		}

		public float Value
		{
			get { return (AnyKey( positive, Input.GetKey ) ? 1.0f : 0.0f) - (AnyKey( negative, Input.GetKey ) ? 1.0f : 0.0f); }
		}

		public bool IsPressed
		{
			get { return Value != 0.0f; }
		}

		// Pressed in this frame and not in the last.
		public bool WasPressed
		{
			get { return IsPressed && (AnyKey( positive, Input.GetKeyDown ) || AnyKey( negative, Input.GetKeyDown )); }
		}

		public static implicit operator float( InputControl control )
		{
			return control.Value;
		}

		static bool AnyKey( KeyCode[] keys, System.Func<KeyCode, bool> test )
		{
			foreach (var key in keys)
			{
				if (test( key ))
				{
					return true;
				}
			}
			return false;
		}
	}
}
