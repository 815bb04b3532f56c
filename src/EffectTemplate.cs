/// <summary>
/// Data holders describing an effect: typed, named arguments paired with the delegate that runs it.
/// </summary>
public class Argument
{
	public ArgumentType type;

	public string name;

	public Argument()
	{
	}
}

public class EffectTemplate2
{
	public Argument[] arguments;

	public EffectManagerTest.EffectTemplate function;

	public EffectTemplate2()
	{
	}
}
