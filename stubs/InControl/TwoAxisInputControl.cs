// Stand-in for InControl's TwoAxisInputControl: a direction made of an X and a Y control.
namespace InControl
{
	public class TwoAxisInputControl
	{
		readonly InputControl x;
		readonly InputControl y;

		public TwoAxisInputControl( InputControl x, InputControl y )
		{
			this.x = x;
			this.y = y;
		}

		public bool IsPressed
		{
			get { return x.IsPressed || y.IsPressed; }
		}
	}
}
