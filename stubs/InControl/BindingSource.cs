// Stand-in for InControl's BindingSource: the base of a binding that a BindingSourceListener returns.
namespace InControl
{
	public abstract class BindingSource
	{
	}
}
