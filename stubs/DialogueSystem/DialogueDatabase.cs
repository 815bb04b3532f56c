/*
 * Stand-in for the Dialogue System plug-in's database: actors, items (quests), variables and
 * conversations with their dialogue entries and links, as the game reads and edits them.
 *
 * Loaded from the TextAsset "DialogueDatabase" (src/Resources/DialogueDatabase.xml). Schema:
 *   <DialogueDatabase>
 *     <GlobalUserScript>Lua run once after the tables are filled</GlobalUserScript>
 *     <Actor id="1" name="Player" isPlayer="true"> <Field title="..." value="..." type="Text|Number|Boolean"/> </Actor>
 *     <Item id="1" name="QuestName"> <Field title="State" value="unassigned"/> ... </Item>
 *     <Variable name="PlayerName" value="" type="Text|Number|Boolean"/>
 *     <Conversation id="1" title="Title" actor="2" conversant="1">
 *       <Entry id="0" title="START" actor="2" conversant="1" condition="Lua expression" script="Lua code"
 *              sequence="kept, not run" text="subtitle text" menuText="response text">
 *         <Link to="1"/>                         (entry id in this conversation)
 *         <Link conversation="2" to="0"/>        (entry in another conversation)
 *       </Entry>
 *     </Conversation>
 *   </DialogueDatabase>
 * Entry 0 of each conversation is its START entry; it shows no line. The fields of actors, items and
 * variables fill the Lua tables Actor, Item (alias Quest) and Variable (see DialogueLua).
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace PixelCrushers.DialogueSystem {

	public enum FieldType { Text, Number, Boolean }

	public class Field {
		public string title;
		public string value;
		public FieldType type;

		public Field(string title, string value, FieldType type) {
			this.title = title;
			this.value = value;
			this.type = type;
		}
	}

	public class Asset {
		public int id;
		public string Name;
		public List<Field> fields = new List<Field>();
	}

	public class Actor : Asset {
		public bool IsPlayer;
		public Texture2D portrait;
	}

	public class Item : Asset {
	}

	public class Link {
		public int destinationConversationID;
		public int destinationDialogueID;
	}

	public class DialogueEntry {
		public int id;
		public int conversationID;
		public string Title;
		public int ActorID;
		public int ConversantID;
		public string DialogueText;
		public string MenuText;
		public string conditionsString;
		public string userScript;
		public string Sequence;
		public List<Link> outgoingLinks = new List<Link>();
	}

	public class Conversation {
		public int id;
		public string Title;
		public int ActorID;
		public int ConversantID;
		public List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();

		public DialogueEntry GetDialogueEntry(string title) {
			return dialogueEntries.Find(e => e.Title == title);
		}

		public DialogueEntry GetDialogueEntry(int entryID) {
			return dialogueEntries.Find(e => e.id == entryID);
		}
	}

	public class DialogueDatabase {
		public string globalUserScript;
		public List<Actor> actors = new List<Actor>();
		public List<Item> items = new List<Item>();
		public List<Field> variables = new List<Field>();
		public List<Conversation> conversations = new List<Conversation>();

		public Conversation GetConversation(string title) {
			return conversations.Find(c => c.Title == title);
		}

		public Conversation GetConversation(int id) {
			return conversations.Find(c => c.id == id);
		}

		public Actor GetActor(int id) {
			return actors.Find(a => a.id == id);
		}

		public Actor GetActor(string name) {
			return actors.Find(a => a.Name == name);
		}

		/// <summary>
		/// Reads the database from the TextAsset of the given resource name (schema at the top of this file).
		/// </summary>
		public static DialogueDatabase Load(string resourceName) {
			TextAsset asset = Resources.Load<TextAsset>(resourceName);
			if (asset == null) {
				Debug.LogError("Dialogue System: no database resource '" + resourceName + "'");
				return new DialogueDatabase();
			}
			XElement root = XDocument.Parse(asset.text).Root;
			DialogueDatabase db = new DialogueDatabase();
			db.globalUserScript = (string)root.Element("GlobalUserScript");
			foreach (XElement x in root.Elements("Actor")) {
				Actor actor = ReadAsset(new Actor(), x);
				actor.IsPlayer = Bool(x, "isPlayer");
				db.actors.Add(actor);
			}
			foreach (XElement x in root.Elements("Item")) {
				db.items.Add(ReadAsset(new Item(), x));
			}
			foreach (XElement x in root.Elements("Variable")) {
				db.variables.Add(ReadField(x, "name"));
			}
			foreach (XElement x in root.Elements("Conversation")) {
				Conversation c = new Conversation {
					id = Int(x, "id"), Title = (string)x.Attribute("title"),
					ActorID = Int(x, "actor"), ConversantID = Int(x, "conversant")
				};
				foreach (XElement e in x.Elements("Entry")) {
					DialogueEntry entry = new DialogueEntry {
						id = Int(e, "id"), conversationID = c.id, Title = (string)e.Attribute("title"),
						ActorID = e.Attribute("actor") != null ? Int(e, "actor") : c.ActorID,
						ConversantID = e.Attribute("conversant") != null ? Int(e, "conversant") : c.ConversantID,
						DialogueText = (string)e.Attribute("text") ?? string.Empty,
						MenuText = (string)e.Attribute("menuText") ?? string.Empty,
						conditionsString = (string)e.Attribute("condition") ?? string.Empty,
						userScript = (string)e.Attribute("script") ?? string.Empty,
						Sequence = (string)e.Attribute("sequence") ?? string.Empty
					};
					foreach (XElement l in e.Elements("Link")) {
						entry.outgoingLinks.Add(new Link {
							destinationConversationID = l.Attribute("conversation") != null ? Int(l, "conversation") : c.id,
							destinationDialogueID = Int(l, "to")
						});
					}
					c.dialogueEntries.Add(entry);
				}
				db.conversations.Add(c);
			}
			return db;
		}

		static T ReadAsset<T>(T asset, XElement x) where T : Asset {
			asset.id = Int(x, "id");
			asset.Name = (string)x.Attribute("name");
			foreach (XElement f in x.Elements("Field")) {
				asset.fields.Add(ReadField(f, "title"));
			}
			return asset;
		}

		static Field ReadField(XElement x, string titleAttribute) {
			string type = (string)x.Attribute("type");
			return new Field((string)x.Attribute(titleAttribute), (string)x.Attribute("value") ?? string.Empty,
				type == "Number" ? FieldType.Number : type == "Boolean" ? FieldType.Boolean : FieldType.Text);
		}

		static int Int(XElement x, string attribute) {
			return int.Parse((string)x.Attribute(attribute), CultureInfo.InvariantCulture);
		}

		static bool Bool(XElement x, string attribute) {
			return (string)x.Attribute(attribute) == "true";
		}
	}
}
