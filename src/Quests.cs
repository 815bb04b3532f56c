using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The quest templates, read once from the "Quests" text resource (an XML list of Quest).
/// </summary>
public static class Quests
{
    private static List<Quest> list = null;

    public static List<Quest> questList
    {
        get
        {
            if (list == null)
            {
                list = new List<Quest>();
                TextAsset asset = (TextAsset)Resources.Load("Quests", typeof(TextAsset));
                if (asset != null)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<Quest>));
                    list = (List<Quest>)serializer.Deserialize(new StringReader(asset.text));
                }
            }
            return list;
        }
    }
}
