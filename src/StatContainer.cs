using System;
using System.Collections.Generic;

/// <summary>
/// A saved set of statistics, one entry per parameter.
/// </summary>
[Serializable]
public class StatContainer
{
    public List<Statistic> stats = new List<Statistic>();
}
