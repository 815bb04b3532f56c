/*
 * Stand-in for the Dialogue System plug-in's quest log: quest states kept in the Lua field
 * Item[quest].State ("unassigned", "active", "success", "failure", "abandoned") and the quest's
 * title and description fields.
 */
using System;
using System.Collections.Generic;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem {

	[Flags]
	public enum QuestState {
		Unassigned = 1,
		Active = 2,
		Success = 4,
		Failure = 8,
		Abandoned = 16
	}

	public enum LuaWatchFrequency {
		EveryUpdate,
		EveryDialogueEntry,
		EndOfConversation
	}

	public delegate void QuestChangedDelegate(string title, QuestState newState);

	public static class QuestLog {

		public static void StartQuest(string title) {
			SetQuestState(title, QuestState.Active);
		}

		public static void CompleteQuest(string title) {
			SetQuestState(title, QuestState.Success);
		}

		internal static void SetQuestState(string title, QuestState state) {
			DialogueLua.SetQuestField(title, "State", StateToString(state));
		}

		internal static QuestState GetQuestState(string title) {
			return StringToState(DialogueLua.GetQuestField(title, "State").AsString);
		}

		/// <summary>
		/// The quest's display name (its name if it has none), or null if there is no such quest.
		/// </summary>
		public static string GetQuestTitle(string title) {
			if (DialogueLua.GetQuestField(title, "Name").IsNil) return null;
			string displayName = DialogueLua.GetQuestField(title, "Display Name").AsString;
			return string.IsNullOrEmpty(displayName) ? title : displayName;
		}

		public static string GetQuestDescription(string title) {
			return DialogueLua.GetQuestField(title, "Description").AsString;
		}

		/// <summary>
		/// The description for the given state: "Success Description" or "Failure Description"
		/// where set, otherwise "Description".
		/// </summary>
		public static string GetQuestDescription(string title, QuestState state) {
			string field = state == QuestState.Success ? "Success Description"
				: state == QuestState.Failure ? "Failure Description" : "Description";
			string description = DialogueLua.GetQuestField(title, field).AsString;
			return string.IsNullOrEmpty(description) ? GetQuestDescription(title) : description;
		}

		/// <summary>
		/// The names of all quests whose state is one of the flags, in name order.
		/// </summary>
		public static string[] GetAllQuests(QuestState flags) {
			List<string> result = new List<string>();
			foreach (TablePair pair in Lua.Environment.Globals.Get("Item").Table.Pairs) {
				if (pair.Value.Type != DataType.Table) continue;
				DynValue name = pair.Value.Table.Get("Name");
				string title = name.IsNil() ? pair.Key.CastToString() : name.CastToString();
				if ((flags & GetQuestState(title)) != 0) result.Add(title);
			}
			result.Sort(StringComparer.Ordinal);
			return result.ToArray();
		}

		/// <summary>
		/// Nothing in the game adds a quest state observer, so there is none to remove.
		/// </summary>
		public static void RemoveQuestStateObserver(string title, LuaWatchFrequency frequency, QuestChangedDelegate questChangedHandler) {
		}

		static string StateToString(QuestState state) {
			return state.ToString().ToLowerInvariant();
		}

		static QuestState StringToState(string s) {
			switch (s) {
				case "active": return QuestState.Active;
				case "success": case "done": return QuestState.Success;
				case "failure": return QuestState.Failure;
				case "abandoned": return QuestState.Abandoned;
				default: return QuestState.Unassigned;
			}
		}
	}
}
