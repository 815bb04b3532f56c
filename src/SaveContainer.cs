/*
 * Gathers the state of one save slot into a single object that SaveLoadXML writes to and reads
 * from XML. The full constructor captures the running game, taking both stat sets from Stats at
 * that moment instead of from its arguments.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SaveContainer
{
    public ZombieCamp camp;
    public QuestManager quests;
    public AdventureInfo adventure;
    public StatContainer stats;
    public StatContainer daylyStats;

    public string playerName;
    public DateTime date;
    public int shopUpdate;
    public int day;
    
    public bool tutorial;

    public List<SimpleStoryEvent> eventList = new List<SimpleStoryEvent>();
    public List<string> savedEventList = new List<string>();
    public Progress progress;

    public PlayerKnowsContainer pkContainer = new PlayerKnowsContainer();

    public bool didDie;
    public List<string> rawDeads = new List<string>();

    public SaveContainer(int dayCount, ZombieCamp party, QuestManager tasks, AdventureInfo adventureInfo, bool pTut, int pShop, string player, DateTime date, List<SimpleStoryEvent> events, Progress progress, PlayerKnowsContainer pkc, bool didDie, List<string> rawDeads)
    {
        this.day = dayCount;
        this.camp = party;
        this.quests = tasks;
        this.adventure = adventureInfo;
        this.stats = Stats.SaveLocalStats();
        this.daylyStats = Stats.SaveDaylyStats();
        this.shopUpdate = pShop;
        this.tutorial = pTut;
        this.playerName = player;
        this.date = date;
        // The event references are copied into this object's own list, while pkc and rawDeads below
        // are kept by reference.
        this.eventList.AddRange(events);
        this.progress = progress;
        this.pkContainer = pkc;
        this.didDie = didDie;
        this.rawDeads = rawDeads;
    }

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor so it can create the object before
    /// filling its public fields on load.
    /// </summary>
    public SaveContainer()
    {

    }
}
