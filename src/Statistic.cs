using System;

/// <summary>
/// One change of a statistic: the parameter, the value, and whether the value is a level to
/// reach (Check: the stat keeps the highest value) instead of an amount to add.
/// </summary>
[Serializable]
public class Statistic
{
    public Parameter StatToInc;
    public int value;
    public bool Check;

    public Statistic()
    {
    }

    public Statistic(Parameter stat, int value) : this(stat, value, false)
    {
    }

    public Statistic(Parameter stat, int value, bool check)
    {
        this.StatToInc = stat;
        this.value = value;
        this.Check = check;
    }
}
