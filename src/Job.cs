/*
 * The job database: every job with its recipes, read once from the "Jobs" text resource (XML).
 * GetCompoundList finds the recipe that makes a given item and lists what it needs.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class Job
{
    private static Job instance;

    public Jobs[] jobs = new Jobs[0];

    public Job() { }

    public static Job Instance
    {
        get
        {
            if (instance == null)
            {
                TextAsset data = Resources.Load<TextAsset>("Jobs");
                // The root is the Jobs array: a root type named Job would clash with Combatant.Job.
                XmlSerializer serializer = new XmlSerializer(typeof(Jobs[]), new XmlRootAttribute("JobDatabase"));
                instance = new Job();
                using (StringReader reader = new StringReader(data.text))
                {
                    instance.jobs = (Jobs[])serializer.Deserialize(reader);
                }
            }
            return instance;
        }
    }

    // The costs and pieces of the first recipe whose result is the asked item; empty if no job
    // crafts it.
    public CompoundList GetCompoundList(ItemContainer item)
    {
        CompoundList result = new CompoundList();
        if (item == null)
            return result;

        foreach (Jobs job in jobs)
        {
            foreach (var list in job.recepies)
            {
                foreach (Recepie rec in list)
                {
                    if (rec.result.GetLocaName() == item.GetLocaName())
                    {
                        result.resources.AddRange(rec.costs);
                        result.pieces.AddRange(rec.Ingrediens);
                        return result;
                    }
                }
            }
        }
        return result;
    }
}
