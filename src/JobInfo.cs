/*
 * The job a combatant holds: which job, at which level, what it costs when taken, what it
 * produces each day per level (production[level - 1]), the experience it gives per level and the
 * recipe being crafted, if any.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class JobInfo
{
    public Combatant.Job ident;
    public int lvl;
    public int[] exp = new int[3];
    public List<Costs> costs = new List<Costs>();
    // One list per job level (a list of lists, as XmlSerializer cannot read arrays of lists).
    public List<List<CostsRange>> production = new List<List<CostsRange>>();
    public Recepie itemToCraft;

    public JobInfo() { }
}
