/*
 * Expands bracketed placeholder tokens in text with live game values: player name, stats for up to
 * three party slots, camp resources, quest keywords, dialogue strings and numbers, and camp
 * members. Without a ZombieManager the input comes back unchanged. Literal tokens are replaced
 * first, then the regex-driven ones. Tokens for party slots that do not exist are left in the text
 * as written.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using PixelCrushers.DialogueSystem;

public class StringTokenReplacer : MonoBehaviour {

	public static string Replace(string input)
	{
		if (ZombieManager.GetInstance () != null) {
			string buffer = input;
			// The player name comes from the first actor in the dialogue database, not from the
			// party combatant.
			buffer = buffer.Replace("[PlayerName]", DialogueManager.MasterDatabase.actors[0].Name);
			if(ZombieManager.GetInstance().partyManager.GetParty().Count > 0)
			{
				Combatant player = ZombieManager.GetInstance().partyManager.GetParty()[0];
				buffer = buffer.Replace("[PlayerHP]", Mathf.RoundToInt(player.GetCurrentHP()).ToString());
				// Talent tokens render as level plus chance, e.g. level 3 with a 40 percent chance
				// gives "3 (40%)"; attribute tokens below show only the chance, as "(55%)".
				buffer = buffer.Replace("[PlayerDisarm]", 						player.GetPassiveTalent(PassiveTalentID.Body).level+ " ("+ EventProcess.GetTalentChance(player, PassiveTalentID.Body) + "%)");
				buffer = buffer.Replace("[PlayerGuarding]", 					player.GetPassiveTalent(PassiveTalentID.Guard).level+ " ("+ EventProcess.GetTalentChance(player, PassiveTalentID.Guard) + "%)");
				buffer = buffer.Replace("[PlayerMedicine]", 					player.GetPassiveTalent(PassiveTalentID.Medical).level + " ("+ EventProcess.GetTalentChance(player, PassiveTalentID.Medical) + "%)");
				buffer = buffer.Replace("[PlayerIntelligence]", 				"("+ EventProcess.GetAttribChance(player, GuiList.Attribute.Attrib_Intelligence) + "%)");
				buffer = buffer.Replace("[PlayerPerception]", 					"("+ EventProcess.GetAttribChance(player, GuiList.Attribute.Attrib_Perception) + "%)");
				buffer = buffer.Replace("[PlayerWisdom]", 						"("+ EventProcess.GetAttribChance(player, GuiList.Attribute.Attrib_Wisdom) + "%)");
				buffer = buffer.Replace("[PlayerStrength]", 					"("+ EventProcess.GetAttribChance(player, GuiList.Attribute.Attrib_Strength) + "%)");
				buffer = buffer.Replace("[PlayerLevel]", 						player.Level.ToString());
			}
			// Slot tokens are 1-based: slot 2 is party index 1. A party of one leaves [MemberHP2]
			// untouched.
			if(ZombieManager.GetInstance().partyManager.GetParty().Count >= 2)
			{
				Combatant com = ZombieManager.GetInstance().partyManager.GetParty()[1];
				buffer = buffer.Replace("[MemberName2]", Localization.Get (com.mCombatantID));
				buffer = buffer.Replace("[MemberHP2]", Mathf.RoundToInt(com.GetCurrentHP()).ToString());
				buffer = buffer.Replace("[MemberDisarm2]", 			com.GetPassiveTalent(PassiveTalentID.Body).level+ " ("+ EventProcess.GetTalentChance(com, PassiveTalentID.Body) + "%)");
				buffer = buffer.Replace("[MemberGuarding2]", 		com.GetPassiveTalent(PassiveTalentID.Guard).level+ " ("+ EventProcess.GetTalentChance(com, PassiveTalentID.Guard) + "%)");
				buffer = buffer.Replace("[MemberMedicine2]", 		com.GetPassiveTalent(PassiveTalentID.Medical).level + " ("+ EventProcess.GetTalentChance(com, PassiveTalentID.Medical) + "%)");
				buffer = buffer.Replace("[MemberIntelligence2]", 	"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Intelligence) + "%)");
				buffer = buffer.Replace("[MemberPerception2]", 		"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Perception) + "%)");
				buffer = buffer.Replace("[MemberWisdom2]", 			"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Wisdom) + "%)");
				buffer = buffer.Replace("[MemberStrength2]", 		"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Strength) + "%)");
				buffer = buffer.Replace("[MemberLevel2]", 			com.Level.ToString());
			}
			if(ZombieManager.GetInstance().partyManager.GetParty().Count >= 3)
			{
				Combatant com = ZombieManager.GetInstance().partyManager.GetParty()[2];
				buffer = buffer.Replace("[MemberName3]", Localization.Get (com.mCombatantID));
				buffer = buffer.Replace("[MemberHP3]", Mathf.RoundToInt(com.GetCurrentHP()).ToString());
				buffer = buffer.Replace("[MemberDisarm3]", 			com.GetPassiveTalent(PassiveTalentID.Body).level+ " ("+ EventProcess.GetTalentChance(com, PassiveTalentID.Body) + "%)");
				buffer = buffer.Replace("[MemberGuarding3]", 		com.GetPassiveTalent(PassiveTalentID.Guard).level+ " ("+ EventProcess.GetTalentChance(com, PassiveTalentID.Guard) + "%)");
				buffer = buffer.Replace("[MemberMedicine3]", 		com.GetPassiveTalent(PassiveTalentID.Medical).level + " ("+ EventProcess.GetTalentChance(com, PassiveTalentID.Medical) + "%)");
				buffer = buffer.Replace("[MemberIntelligence3]", 	"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Intelligence) + "%)");
				buffer = buffer.Replace("[MemberPerception3]", 		"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Perception) + "%)");
				buffer = buffer.Replace("[MemberWisdom3]", 			"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Wisdom) + "%)");
				buffer = buffer.Replace("[MemberStrength3]", 		"("+ EventProcess.GetAttribChance(com, GuiList.Attribute.Attrib_Strength) + "%)");
				buffer = buffer.Replace("[MemberLevel3]", 			com.Level.ToString());
			}
			buffer = buffer.Replace("[CampFood]", ZombieManager.GetInstance ().partyManager.GetRessource (Ressource.Food).ToString ());
			buffer = buffer.Replace("[CampMats]", ZombieManager.GetInstance ().partyManager.GetRessource (Ressource.Mats).ToString ());
			buffer = buffer.Replace("[CampTools]", ZombieManager.GetInstance ().partyManager.GetRessource (Ressource.Tools).ToString ());

			// Because \w+ also matches underscores, the last underscore-and-digits part is the
			// index: [QuestKey_a_b_1] looks up quest "a_b", keyword 1.
			buffer = Regex.Replace(buffer, @"\[QuestKey_(\w+)_(\d+)\]", new MatchEvaluator(QuestWords));
			buffer = buffer.Replace("[String]", DialogueManager.Instance.GetComponent<DialogueQueue>().SpecString);

			// Runs before the CampMember patterns, so plain indexed tokens like [0] are filled
			// first.
			buffer = ReplaceNumbers (buffer, DialogueManager.Instance.GetComponent<DialogueQueue>().Numbers);

			// [CampMemberLevel3] does not match this pattern, because "Level" follows CampMember
			// instead of digits.
			buffer = Regex.Replace(buffer, @"\[CampMember(\d+)\]", new MatchEvaluator(CampMembers));
			buffer = Regex.Replace(buffer, @"\[CampMemberLevel(\d+)\]", new MatchEvaluator(CampMemberLevels));


			return buffer;
		}
		else
			return input;
	}

	/// <summary>
	/// Returns a visible marker string instead of failing when the quest is not active or the index
	/// is too large, so broken keys show up in the text.
	/// </summary>
	public static string QuestWords(Match m)
	{
		string quest = m.Groups [1].Value;
		int id = int.Parse(m.Groups [2].Value);

		Quest que = ZombieManager.GetInstance ().questManager.GetActiveQuestById (quest);
		if (que == null)
			return "<QUEST " + quest + " NOT FOUND>";

		// Example: three keywords accept indices 0 to 2; index 3 yields the range marker.
		if (que.keywords.Length <= id)
			return "<INDEX " + id + " NOT IN RANGE>";

		return Localization.Get(que.keywords [id]);
	}

	/// <summary>
	/// Member numbers are 1-based and read from partyManager.combatants, not from GetParty;
	/// [CampMember1] maps to index 0, while 0 or numbers past the end give "&lt;NONE&gt;".
	/// </summary>
	public static string CampMembers(Match m)
	{
		int id = int.Parse(m.Groups [1].Value);
		id--;
		if (id < 0 || id >= ZombieManager.GetInstance().partyManager.combatants.Count)
			return "<NONE>";

		// Index 0 uses the dialogue database's player name; others use the localized combatant ID.
		if (id == 0)
			return DialogueManager.MasterDatabase.actors [0].Name;
		else
			return Localization.Get (ZombieManager.GetInstance().partyManager.combatants[id].mCombatantID);
	}

	/// <summary>
	/// Same 1-based numbering and "&lt;NONE&gt;" bounds rule as CampMembers, returning the level
	/// instead of the name.
	/// </summary>
	public static string CampMemberLevels(Match m)
	{
		int id = int.Parse(m.Groups [1].Value);
		id--;
		if (id < 0 || id >= ZombieManager.GetInstance().partyManager.combatants.Count)
			return "<NONE>";

		return ZombieManager.GetInstance().partyManager.combatants[id].Level.ToString();
	}

	/// <summary>
	/// Token [i] takes numbers[i]. Example: {0, 4} turns "[0]" into the localized "AmountNone" text
	/// and "[1]" into "4". The brackets keep "[1]" from matching inside "[10]".
	/// </summary>
	public static string ReplaceNumbers(string input, int[] numbers)
	{
		string ret = input;
		for (int i = 0; i < numbers.Length; i++) {
			if(numbers[i] == 0)
				ret = ret.Replace("["+i+"]", Localization.Get("AmountNone"));
			else
				ret = ret.Replace ("[" + i + "]", numbers[i].ToString ());
		}
		return ret;
	}
}
