/*
 * Contract for listeners that produce a binding source from a device, given listen options, and
 * can be reset.
 */
namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
