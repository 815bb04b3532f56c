// Stand-in for InControl's BindingListenOptions: the options a BindingSourceListener listens with.
namespace InControl
{
	public class BindingListenOptions
	{
	}
}
