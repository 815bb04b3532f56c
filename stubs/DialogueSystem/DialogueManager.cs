/*
 * Stand-in for the Dialogue System plug-in's dialogue manager: DialogueManager (static access) and
 * DialogueSystemController, the component on the "Dialogue Manager" object that loads the master
 * database into Lua and plays a conversation entry by entry through the NGUI dialogue UI.
 *
 * Playing: from the START entry (id 0) it follows the links whose destination's condition (Lua) is
 * true. An entry runs its user script (Lua); an entry with text shows as a subtitle and waits for
 * the continue button. After it, the first NPC entry plays next; a single player entry plays as a
 * line; several player entries show as a response menu, and the chosen one plays without a line.
 * With no entry left the conversation ends. Sequences are not run (kept on the Subtitle).
 * Messages go to the Dialogue Manager object and the actor and conversant objects:
 * OnConversationStart(Transform actor), OnConversationLine(Subtitle), OnConversationLineEnd(Subtitle),
 * OnConversationResponseMenu(Response[]), OnConversationEnd(Transform actor).
 */
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem.NGUI;

namespace PixelCrushers.DialogueSystem {

	public class Subtitle {
		public Actor speaker;
		public Actor listener;
		public string text;
		public string sequence;
		public DialogueEntry dialogueEntry;
	}

	public class Response {
		public string text;
		public DialogueEntry destinationEntry;
	}

	public class Usable : MonoBehaviour {
	}

	public static class DialogueManager {

		internal static DialogueSystemController instance;

		public static DialogueSystemController Instance {
			get { return instance; }
		}

		public static DialogueDatabase MasterDatabase {
			get { return instance != null ? instance.MasterDatabase : null; }
		}

		public static bool IsConversationActive {
			get { return instance != null && instance.IsConversationActive; }
		}

		public static void StartConversation(string title) {
			instance.StartConversation(title, null, null);
		}

	}

	public class DialogueSystemController : MonoBehaviour {

		public string databaseResource = "DialogueDatabase";
		public NGUIDialogueUI dialogueUI;

		public DialogueDatabase MasterDatabase { get; private set; }
		public Transform CurrentActor { get; private set; }
		public Transform CurrentConversant { get; private set; }
		public string LastConversationStarted { get; private set; }
		public bool IsConversationActive { get { return conversation != null; } }

		private Conversation conversation;
		private Subtitle subtitle;
		private DialogueEntry next;
		private Response[] responses;

		void Awake() {
			DialogueManager.instance = this;
			MasterDatabase = DialogueDatabase.Load(databaseResource);
			DialogueLua.InitializeFromDatabase(MasterDatabase);
			if (dialogueUI == null) dialogueUI = GetComponentInChildren<NGUIDialogueUI>();
			if (dialogueUI == null) {
				GameObject ui = new GameObject("Dialogue UI");
				ui.transform.parent = transform;
				dialogueUI = ui.AddComponent<NGUIDialogueUI>();
			}
		}

		void OnDestroy() {
			if (DialogueManager.instance == this) DialogueManager.instance = null;
		}

		public void StartConversation(string title, Transform actor, Transform conversant) {
			if (IsConversationActive) {
				Debug.LogWarning("Dialogue System: conversation '" + title + "' not started; '" + LastConversationStarted + "' is active");
				return;
			}
			Conversation c = MasterDatabase.GetConversation(title);
			if (c == null) {
				Debug.LogWarning("Dialogue System: conversation '" + title + "' not found in database");
				return;
			}
			conversation = c;
			LastConversationStarted = title;
			CurrentActor = actor != null ? actor : transform;
			CurrentConversant = conversant != null ? conversant : transform;
			Send("OnConversationStart", CurrentActor);
			dialogueUI.Open();
			PlayEntry(c.GetDialogueEntry(0) ?? c.dialogueEntries[0], false);
		}

		public void StopConversation() {
			if (!IsConversationActive) return;
			conversation = null;
			subtitle = null;
			next = null;
			responses = null;
			dialogueUI.Close();
			Send("OnConversationEnd", CurrentActor);
		}

		/// <summary>
		/// The continue button: ends the shown line and goes on.
		/// </summary>
		public void OnContinue() {
			if (!IsConversationActive || subtitle == null || responses != null) return;
			EndLine();
			if (next != null) PlayEntry(next, true);
			else StopConversation();
		}

		/// <summary>
		/// A response button: plays the chosen player entry.
		/// </summary>
		public void OnSelectedResponse(Response response) {
			if (!IsConversationActive || responses == null) return;
			responses = null;
			if (subtitle != null) EndLine();
			dialogueUI.HideResponses();
			PlayEntry(response.destinationEntry, false);
		}

		void PlayEntry(DialogueEntry entry, bool showLine) {
			Lua.Run(entry.userScript);
			if (!IsConversationActive) return;
			List<DialogueEntry> npc = new List<DialogueEntry>();
			List<DialogueEntry> pc = new List<DialogueEntry>();
			foreach (Link link in entry.outgoingLinks) {
				Conversation c = MasterDatabase.GetConversation(link.destinationConversationID);
				DialogueEntry destination = c != null ? c.GetDialogueEntry(link.destinationDialogueID) : null;
				if (destination == null || !Lua.IsTrue(destination.conditionsString)) continue;
				(IsPlayer(destination.ActorID) ? pc : npc).Add(destination);
			}
			next = npc.Count > 0 ? npc[0] : pc.Count == 1 ? pc[0] : null;
			if (showLine && entry.id != 0 && !string.IsNullOrEmpty(entry.DialogueText)) {
				subtitle = new Subtitle {
					speaker = MasterDatabase.GetActor(entry.ActorID), listener = MasterDatabase.GetActor(entry.ConversantID),
					text = entry.DialogueText, sequence = entry.Sequence, dialogueEntry = entry
				};
				Send("OnConversationLine", subtitle);
				dialogueUI.ShowSubtitle(subtitle);
			}
			if (npc.Count == 0 && pc.Count > 1) {
				responses = pc.ConvertAll(e => new Response {
					text = string.IsNullOrEmpty(e.MenuText) ? e.DialogueText : e.MenuText, destinationEntry = e
				}).ToArray();
				Send("OnConversationResponseMenu", responses);
				dialogueUI.ShowResponses(responses);
			} else if (subtitle == null) {
				if (next != null) PlayEntry(next, true);
				else StopConversation();
			}
		}

		void EndLine() {
			Subtitle ended = subtitle;
			subtitle = null;
			dialogueUI.HideSubtitle();
			Send("OnConversationLineEnd", ended);
		}

		bool IsPlayer(int actorID) {
			Actor actor = MasterDatabase.GetActor(actorID);
			return actor != null && actor.IsPlayer;
		}

		void Send(string message, object argument) {
			List<GameObject> receivers = new List<GameObject> { gameObject };
			foreach (Transform t in new[] { CurrentActor, CurrentConversant }) {
				if (t != null && !receivers.Contains(t.gameObject)) receivers.Add(t.gameObject);
			}
			foreach (GameObject receiver in receivers) {
				receiver.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
