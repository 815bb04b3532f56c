/*
 * Queues Dialogue System conversations by title and plays them one at a time. AddDialogue
 * validates a title and appends it, or puts it first when high priority, recording the caller's
 * stack trace alongside. Update starts the head conversation whenever none is running.
 * OnConversationEnd frees the slot and raises the end events, plus the all-done events once the
 * queue is empty. The class also pages through camp members four at a time for selection dialogues
 * and returns the chosen member through callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.NGUI;

public class DialogueQueue : MonoBehaviour {
	
	public delegate void SendIndex(int i);
	public delegate void OnDialogueEnd();
	public delegate void OnDialogueStart();
	public delegate void OnAllDialogueEnd();
	
	public static event OnDialogueEnd ConversationEndEvent;
	public static event OnAllDialogueEnd AllConversationEndEvent;
	public static event OnDialogueStart ConversationStartEvent;

	public SendIndex callback;

	private static DialogueQueue instance;
	
	/// <summary>
	/// dialogActive stays true across a whole queued sequence, while dialogueActive covers only the
	/// current conversation.
	/// </summary>
	private bool dialogActive = false;
	private List<string> list;
	private bool dialogueActive;
	private bool newStart;
	private int campSelIndex;
	private int choice;
	private bool excludePlayer;

	private int[] dialogueNumbers = new int[0];
	public int[] Numbers {
		get {
			return dialogueNumbers;
		}
		set {
			dialogueNumbers = value;
		}
	}

	private string specString = string.Empty;
	public string SpecString {
		get {
			return specString;
		}
		set {
			specString = value;
		}
	}
	
	//NEVER delete this, or it will crash on clicking exit in the conversationtree without dialogue context.
	public static void CleanEvents()
	{
		// Drops every subscriber from the static events, which otherwise outlive this instance.
		ConversationEndEvent = null;
		AllConversationEndEvent = null;
		ConversationStartEvent = null;
	}

	void Awake ()
	{ 
		instance = this;
	}

	public static DialogueQueue GetInstance ()
	{
		return instance;
	}
	
	public bool DialogActive {
		get { 
			return dialogActive;
		}
	}
		
	private List<string> lastCaller;

	// Use this for initialization
	void Start () {
		list = new List<string>();
		lastCaller = new List<string>();
		dialogueActive = false;
		newStart = true;
	}
		
	void Update () 
	{
		if (ZombieManager.exception) return;
		if (!dialogueActive && list.Count > 0)
		{
			Conversation convo = DialogueManager.MasterDatabase.GetConversation(list[0]);
			if(convo == null)
			{
				// Titles are also checked when added; the stored stack trace shows where a missing
				// one was queued.
				throw new GartaRixException("Dialogue doesn't exist: \"" + list[0]+"\".\nCallStack: "+lastCaller[0]);
			}

			dialogueActive = true;
			dialogActive = true;
			// ConversationStartEvent fires once per sequence, not once per conversation.
			if (newStart) 
			{ 
				if(ConversationStartEvent != null)
				{
					ConversationStartEvent();
				}
				newStart = false; 
			}
			
			DialogueManager.StartConversation(list[0]);
			// list and lastCaller are kept at the same length and order, so both heads are removed
			// together.
			list.RemoveAt(0);
			lastCaller.RemoveAt(0);
		}
	}
	
	void OnConversationEnd(Transform actor)
	{ 
		dialogueActive = false;
		Lua.Run("Trigger[\"FriendSpeak\"] = nil");

		if(ConversationEndEvent != null)
		{
			ConversationEndEvent();
		}

		NGUIResponseButton.seenTexts.Clear();
        
		// The sequence ends only when nothing is queued: the manager is told, and the next queued
		// title will raise the start event again.
		if (list.Count == 0) 
		{
			ZombieManager.GetInstance().ReceiveFinish();
            newStart = true; 
			dialogActive = false;
			if(AllConversationEndEvent != null)
			{
				AllConversationEndEvent();
			}
        }
	}
	
	public int GetDialogueCount()
	{
		return list.Count;
	}
	
	public void AddDialogue (string title, bool highPrio = false)
	{
		if(DialogueManager.MasterDatabase.GetConversation(title) == null)
		{
			throw new GartaRixException("Dialogue doesn't exist: \"" + title+"\"");
		}
		if (highPrio) {
			list.Insert(0, title);
			lastCaller.Insert(0, Environment.StackTrace);
		}
		else { 
			list.Add(title);
			lastCaller.Add(Environment.StackTrace);
		}
	}

	public void PrepareCampSelection(bool excludePlayer = false)
	{
		this.excludePlayer = excludePlayer;
		// Starts at -1 so that the NextCampSelection call lands on page 0.
		campSelIndex = -1;
		NextCampSelection();
	}

	public void NextCampSelection()
	{
		campSelIndex++;
		int combatCount = ZombieManager.GetInstance().partyManager.combatants.Count;
		if(excludePlayer)
		{
			combatCount--;
		}
		// Wraps to the first page when the page's first slot is past the member count. With 6
		// members, page 1 shows 5 to 8 and page 2 wraps to 0.
		if(campSelIndex*4+1 > combatCount)
		{
			campSelIndex = 0; 
		}
		Numbers = new int[]{campSelIndex*4+1, campSelIndex*4+2, campSelIndex*4+3, campSelIndex*4+4};
		// Excluding the player shifts every slot up by one, so page 0 shows 2 to 5.
		if (excludePlayer) {
			for (int i = 0; i < Numbers.Length; i++) {
				Numbers [i]++;
			}
		}
	}

	public int GetCampSelIndex()
	{
		return campSelIndex;
	}

	public void SendCampSelection(int i)
	{
		choice = i;
	}

	public void ExecuteCampSelection() {
		if (excludePlayer) {
			// Maps the choice back to a member number: page 1 with choice 2 gives 6, or 7 when the
			// player is excluded.
			callback(campSelIndex * 4 + choice + 1);
		} else callback(campSelIndex * 4 + choice);
	}
}
