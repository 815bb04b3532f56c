/*
 * Kinds of binding source: device, key, mouse, unknown device, or none.
 */
using System;


namespace InControl
{
	[Serializable]
	public enum BindingSourceType
	{
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource,
		UnknownDeviceBindingSource,
	}
}
