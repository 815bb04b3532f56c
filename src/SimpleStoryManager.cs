/*
 * Chooses which story events run on a given day. The constructor loads the story XML from the
 * Resources asset "Story" into a StoryContainer and indexes its events by id. GetNextEvents then
 * scans every segment whose day window holds the date. Events marked alwaysTrigger are taken
 * directly; the others become candidates only if every condition holds, and one candidate is
 * picked by priority with random ordering among equals. Unique events are recorded per segment in
 * the shared progress list, and once every unique event of a segment is recorded, those records
 * are cleared so they can occur again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

/// <summary>
/// Manages events in the story.
/// </summary>
[Serializable]
public class SimpleStoryManager
{

    /// <summary>
    /// Deserialised story data, set by LoadStory.
    /// </summary>
    [XmlIgnore]
    private StoryContainer sc;
    /// <summary>
    /// Events keyed by id, built once in the constructor.
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, SimpleStoryEvent> dict;
    /// <summary>
    /// Default event types skipped while ZombieManager's noRandomEvents is set.
    /// </summary>
    [XmlIgnore]
    private List<SimpleStoryEvent.DefaultEvent> randomEvents;

    public SimpleStoryManager()
    {
        randomEvents = new List<SimpleStoryEvent.DefaultEvent>()
        {
            SimpleStoryEvent.DefaultEvent.CampDefense,
            SimpleStoryEvent.DefaultEvent.CampDefenseExecution,
            SimpleStoryEvent.DefaultEvent.CampDefenseExtra,
            SimpleStoryEvent.DefaultEvent.CampEvents,
        };

        // LoadStory must run first because the dictionary is built from sc.events. A duplicate id
        // makes Dictionary.Add throw.
        LoadStory();

        dict = new Dictionary<string, SimpleStoryEvent>();

        foreach (var item in sc.events)
        {
            dict.Add(item.id, item);
        }
    }

    /// <summary>
    /// Returns the list held by Progress.Instance itself, so records added or removed here change
    /// that list.
    /// </summary>
    [XmlIgnore]
    public List<StoryMarker> OccuredEvents { get { return Progress.Instance.events; } }

    /// <summary>
    /// Linear search for a record with this segment index and event id.
    /// </summary>
    private bool IsEventOccured(int segment, string id)
    {
        for (int i = 0; i < OccuredEvents.Count; i++)
        {
            if (OccuredEvents[i].segmentId == segment && OccuredEvents[i].eventId == id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the day's events sorted by descending priority: every alwaysTrigger event from
    /// matching segments plus at most one conditional event. Returns null rather than an empty
    /// array when no story is loaded.
    /// </summary>
    public SimpleStoryEvent[] GetNextEvents(int date)
    {
        var eventList  = new List<StoryMarker>();
        var possibles = new List<StoryMarker>();
        if (sc == null || sc.story == null)
            return null;
        for (int i = 0; i < sc.story.Count; i++)
        {
            var seg = sc.story[i];
            // Both ends are inclusive, and overlapping segments all contribute.
            if (seg.startTime <= date && seg.endTime >= date)
            {
                foreach (var item in seg.events)
                {
                    // An id missing from the loaded events throws KeyNotFoundException here.
                    var evt = dict[item];
                    if (ZombieManager.GetInstance().noRandomEvents && randomEvents.Contains(evt.defaultEvent))
                        continue;

                    // Taken without the unique check or any condition, once per matching segment.
                    if (evt.alwaysTrigger)
                    {
                        
                            eventList.Add(new StoryMarker(i, evt.id));
                    }
                    else
                    {
                        // Every check below runs and can only clear this flag, so the event
                        // qualifies only if all of them pass.
                        var checkResult = true;
                        // Occurrence is tracked per segment, so the same event listed in two
                        // segments is counted separately.
                        if (evt.unique && IsEventOccured(i, evt.id))
                            checkResult = false;
                        
                        if (!String.IsNullOrEmpty(evt.checkQuest))
                        {
                            if (!ZombieManager.GetInstance().questManager.GetQuestResultValue(evt.checkQuest))
                                checkResult = false;
                        }

                        if (!String.IsNullOrEmpty(evt.survivor))
                        {
                            // The last party combatant with this id is used; if none is found, the
                            // event is ruled out.
                            Combatant c = null;
                            foreach (var x in ZombieManager.GetInstance().partyManager.GetCombatants())
                            {
                                if (x.mCombatantID == evt.survivor)
                                    c = x;
                            }
                            if (c == null)
                                checkResult = false;
                            else
                            {
                                bool dead = c.GetCurrentHP() <= 0;
                                if (evt.survivorDead != dead)
                                    checkResult = false;


                                if (evt.survivorIll != (c.state == CombatantState.Sick))
                                    checkResult = false;

                                if (evt.survivorInMood != (c.state == CombatantState.Sad))
                                    checkResult = false;
                            }

                        }

                        if (!String.IsNullOrEmpty(evt.survivorsPresent))
                        {
                            
                            // Comma-separated IDs: empty entries are dropped but spaces are kept,
                            // and every listed id must be in camp.
                            var survivors = evt.survivorsPresent.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var x in survivors)
                            {
                                if (!ZombieManager.GetInstance().partyManager.IsInCamp(x))
                                {
                                    checkResult = false;
                                    break;
                                }
                            }
                           
                        }

                        if (!String.IsNullOrEmpty(evt.survivorsNotPresent))
                        {
                            // Any listed id found in camp rules the event out.
                            var survivors = evt.survivorsNotPresent.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var x in survivors)
                            {
                                if (ZombieManager.GetInstance().partyManager.IsInCamp(x))
                                {
                                    checkResult = false;
                                    break;
                                }
                            }

                        }

                        if(ZombieManager.GetInstance().partyManager.GetThreatLevel(Race.Zombie) < evt.minZombieDangerLevel 
                            || ZombieManager.GetInstance().partyManager.GetThreatLevel(Race.Zombie) > evt.maxZombieDangerLevel)
                        {
                            checkResult = false;
                        }
                        if(ZombieManager.GetInstance().partyManager.GetThreatLevel(Race.Punk) < evt.minPunkDangerLevel
                            || ZombieManager.GetInstance().partyManager.GetThreatLevel(Race.Punk) > evt.maxPunkDangerLevel)
                        {
                            checkResult = false;
                        }

                        foreach (var x in evt.excludeQuest)
                        {
                            if (ZombieManager.GetInstance().questManager.GetQuestResult(x) != null || ZombieManager.GetInstance().questManager.GetActiveQuestById(x) != null)
                            {
                                checkResult = false;
                                break;
                            }
                        }
                        if(checkResult)
                            possibles.Add(new StoryMarker(i, evt.id));
                    }
                }
                
            }
        }

        // calc easy backup priority
        var prioq = new List<StoryMarker>();
        // Inserts each candidate into prioq, which is kept in ascending priority order with a
        // random spot among equals. start is the first index whose priority is not lower, and end
        // is the first index with a higher priority, or Count+1 when there is none. Random.Range
        // excludes its upper bound. With [A(1)] and a new D(1), Range(0, 2) puts D before or after
        // A. A new C(3) in [A(1), B(5)] gets Range(1, 1), which returns 1, placing C between them.
        for (int i = 0; i < possibles.Count; i++)
        {
            if (prioq.Count == 0)
            {
                prioq.Add(possibles[i]);
                continue;
            }
            var p = dict[possibles[i].eventId].priority;
            var start = -1;
            var end = -1;
            for (int j = 0; j < prioq.Count; j++)
			{
                if (dict[prioq[j].eventId].priority < p)
                    start = j + 1;
                else if (dict[prioq[j].eventId].priority > p)
                {
                    end = j;
                    break;
                }

			}
            if (start == -1)
                start = 0;
            if (end == -1)
                end = prioq.Count+1;
            var rand = UnityEngine.Random.Range(start, end);
            if (rand >= prioq.Count)
                prioq.Add(possibles[i]);
            else
                prioq.Insert(rand, possibles[i]);
           
        }

        // Only the first entry of prioq is returned, so at most one conditional event runs per
        // call.
        if (prioq.Count > 0)
            eventList.Add(prioq[0]);

        // bubble sort 4 testing whatever
        for (int i = 0; i < eventList.Count -1; i++)
        {
            // Orders the result by descending priority; equal priorities keep their order.
            for (int j = 0; j < eventList.Count - (1 + i); j++)
            {
                if (dict[eventList[j].eventId].priority < dict[eventList[j + 1].eventId].priority)
                {
                    var t = eventList[j];
                    eventList[j] = eventList[j + 1];
                    eventList[j + 1] = t;
                }
            }
        }

        // Only unique events are recorded, including alwaysTrigger ones. Each recording may clear
        // its segment's records through CheckEventPool.
        foreach (var item in eventList)
        {
            if (!OccuredEvents.Contains(item) && dict[item.eventId].unique)
            {
                OccuredEvents.Add(item);
                CheckEventPool(item.segmentId);
            }
        }

        List<SimpleStoryEvent> output = new List<SimpleStoryEvent>(); 
        foreach (var item in eventList)
        {
            output.Add(dict[item.eventId]);
        }         

        return output.ToArray();
    }

    /// <summary>
    /// If every unique event of segment i has been recorded, all records for that segment are
    /// removed so its unique events qualify again. For example, with unique X and Y listed,
    /// recording X keeps the records, and recording Y as well clears both.
    /// </summary>
    private void CheckEventPool(int i)
    {
        var segment = sc.story[i];
        bool clear = true;
        foreach (var item in segment.events)
        {
            if (dict[item].unique && !IsEventOccured(i, item))
            {
                clear = false;
                break;
            }
        }
        if (clear)
        {
            OccuredEvents.RemoveAll(item => item.segmentId == i);
        }
    }

    /// <summary>
    /// Reads the TextAsset named "Story" from Resources and deserialises it. When the asset is
    /// missing, an empty container is used and GetNextEvents returns empty arrays.
    /// </summary>
    public void LoadStory()
    {

        TextAsset txt = (TextAsset)Resources.Load("Story", typeof(TextAsset));
        if (txt != null)
        {
            StringReader sr = new StringReader(txt.text);

            XmlSerializer serializer = new XmlSerializer(typeof(StoryContainer));
            XmlReader reader = XmlReader.Create(sr);
            sc = (StoryContainer)serializer.Deserialize(reader);
        }
        else
            sc = new StoryContainer();
    }

}

/// <summary>
/// XML shape: an Events element of EventEntry items and a Story element of StoryEntry segments.
/// </summary>
[Serializable]
public class StoryContainer
{

    [XmlArray("Events"), XmlArrayItem("EventEntry")]
    public List<SimpleStoryEvent> events = new List<SimpleStoryEvent>();
    [XmlArray("Story"), XmlArrayItem("StoryEntry")]
    public List<SimpleStorySegment> story = new List<SimpleStorySegment>();

}
