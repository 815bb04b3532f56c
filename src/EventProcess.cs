using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// EventProcess ist die Klasse die für alle SpecialEvents verwendet wird. jeder event hat seinen eigenen screen (EventProcess.xib)
/// der eigene Text bekommt und einen eigenen Titel.
/// 
/// The EventProcess is the class for all special events. each event has its own screen (EventProcess.xib)
///  which gets its own text and title.
/// </summary>
[System.Serializable]
public abstract class EventProcess {

    /// <summary>
    /// Processes that are currently active.
    /// </summary>
	public static List<EventProcess> currentEvents = new List<EventProcess>();
    /// <value>
    /// Specifies if the the process should be activated/started with a delay.
    /// </value>
    public bool waitForResume = false;

    /// <value>
    /// The states of the event process.
    /// </value>
    [XmlIgnore]
	protected Dictionary<string, string> states;

    /// <value>
    /// A temparory serializable container to save up the states.
    /// </value>
	[XmlArray("states")]
    [XmlArrayItem("state")]
    public List<string[]> stateSaver;

    public static int GetTalentChance(Combatant c, PassiveTalentID talent)
    {
        return c.GetPassiveTalent(talent).level * 5 + 40;
    }

    public static int GetAttribChance(Combatant c, GuiList.Attribute attr)
    {
        float res = c.GetAttribute(attr);
        res *= 1.4f;
        int fin = Mathf.RoundToInt(res);

        if (fin > 95)
            fin = 95;
        return fin;
    }

	public static void ClearAllEvents()
    {
	    foreach (EventProcess eventProcess in currentEvents)
	    {
	        eventProcess.Cleanup();
	    }
        currentEvents.Clear();
	}

    public virtual string GetId()
    {
        return "none";
    }

    public virtual void Start()
	{
		currentEvents.Insert(0, this);
        states = new Dictionary<string, string>();
	    //opens the book. with navigation overview and middle fight.
        Book.OpenBook(BookStates.Overview, BookStates.MiddleFight,null, null, false);

        //subscibes to the buttonclicknotificator
	    ButtonClickNotificator.ButtonClick += DetectButton;

    }
    
    /// <summary>
    /// Sets the state of the eventprocess.
    /// </summary>
    /// <param name="key">the name of the state.</param>
    /// <param name="value">the state's value.</param>
    public void SetData(string key, string value)
	{
		states [key] = value;
		OnDataChanged (key, value);
	}

    /// <summary>
    /// Gets the event process's state.
    /// </summary>
    /// <returns>The state.</returns>
    /// <param name="key">the state which we are looking for.</param>
    public string GetData(string key)
    {
		if (states.ContainsKey (key))
		{
			return states[key];
		}

		return null;
	}

    protected abstract void OnDataChanged(string key, string value);

    /// <summary>
    /// Destroys the current event. If hidePopup is true the popup gets hidden. when prefight is true the Prefight gets shown.
    /// </summary>
    /// <param name="hidePopup">when true the popup gets hidden.</param>
    /// <param name="prefight">if set to <c>true</c> [prefight] the Prefight gets shown.</param>
	protected virtual void Destroy(bool hidePopup = false, bool prefight = false)
    {
        if (hidePopup)
            GuiPopup.HidePopup(true);

        if (prefight)
            ZombieManager.GetInstance().ShowPrefight(true, true);

	    ButtonClickNotificator.ButtonClick -= DetectButton;
		currentEvents.Remove(this);  
    }

    /// <summary>
    /// Detects if a button gets clicked.
    /// </summary>
    /// <param name="btn">the button for example: AllButtons.Close</param>
    /// <param name="mess">additional message for the button.</param>
    protected void DetectButton(AllButtons btn, string mess)
    {
        if (btn == AllButtons.PopupClosed)
        {
            OnPopupClosed();
        }


    }

    /// <summary>
    /// Called when [popup is closed].
    /// </summary>
    protected virtual void OnPopupClosed()
    {

    }

    /// <summary>
    /// Resumes this event.
    /// </summary>
    public virtual void Resume()
    { 
    }

    /// <summary>
    /// Finishes the event and either sends that the event was successful or not. 
    /// When successful the event will reward the party with a reward listed in the xml it is responsible for.
    /// </summary>
    /// <param name="success">if set to <c>true</c> [success].</param>
    protected virtual void Finish(bool success = true)
    {
	    ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.FinishSpecialEncounter, new object[] {GetId(), success});

        if (success)
            Stats.IncreaseStat(new Statistic(Parameter.SuccessfulEvents, 1), true);
        else
            Stats.IncreaseStat(new Statistic(Parameter.FailedEvents, 1), true);

        Book.UpdateData();
    }

    /// <summary>
    /// Finish all events processes.
    /// </summary>
    protected virtual void Cleanup()
    {
    }

    #region SaveLoad

    /// <summary>
    /// Saves the states to a temparory list.
    /// </summary>
	public void Save()
    {
        stateSaver = new List<string[]>();
		foreach (string key in states.Keys) 
        {
			stateSaver.Add (new string[]{key, states [key]});
		}
	}

    /// <summary>
    /// Loads the states from the saved list.
    /// </summary>
	public void Load()
    {
		foreach(string[] save in stateSaver)
        {
			states.Add (save [0], save [1]);
		}
	}


    #endregion

}
