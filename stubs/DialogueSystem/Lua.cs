/*
 * Stand-in for the Dialogue System plug-in's Lua layer: Lua runs code in one MoonSharp script that
 * holds the tables the Dialogue System keeps (Actor, Item, its alias Quest, Variable); DialogueLua
 * reads and writes those tables by name (spaces and hyphens in names become underscores in keys).
 */
using System.Globalization;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem {

	public static class Lua {

		/// <summary>
		/// The value a chunk of Lua returned.
		/// </summary>
		public class Result {
			private readonly DynValue value;

			internal Result(DynValue value) {
				this.value = value ?? DynValue.Nil;
			}

			internal bool IsNil { get { return value.IsNil(); } }

			public string AsString {
				get {
					if (value.IsNil()) return null;
					if (value.Type == DataType.Number) return value.Number.ToString(CultureInfo.InvariantCulture);
					if (value.Type == DataType.Boolean) return value.Boolean ? "true" : "false";
					return value.CastToString() ?? value.ToPrintString();
				}
			}

			internal bool AsBool { get { return value.CastToBool(); } }

			public override string ToString() {
				return AsString;
			}
		}

		private static Script environment;

		/// <summary>
		/// The one Lua environment, created with empty Dialogue System tables on first use.
		/// </summary>
		internal static Script Environment {
			get {
				if (environment == null) {
					environment = new Script(CoreModules.Preset_SoftSandbox);
					environment.Options.DebugPrint = s => Debug.Log(s);
					environment.DoString("Actor = {}; Item = {}; Quest = Item; Variable = {}");
				}
				return environment;
			}
		}

		public static Result Run(string luaCode) {
			if (string.IsNullOrEmpty(luaCode)) return new Result(DynValue.Nil);
			try {
				return new Result(Environment.DoString(luaCode));
			} catch (InterpreterException e) {
				Debug.LogError("Dialogue System: Lua code '" + luaCode + "' threw exception '" + e.DecoratedMessage + "'");
				return new Result(DynValue.Nil);
			}
		}

		/// <summary>
		/// Makes a C# method callable from Lua under functionName; Lua's arguments are converted to the
		/// method's parameter types (a missing one is null), its result back to Lua.
		/// </summary>
		public static void RegisterFunction(string functionName, object target, System.Reflection.MethodInfo method) {
			System.Reflection.ParameterInfo[] parameters = method.GetParameters();
			Environment.Globals[functionName] = DynValue.NewCallback((context, args) => {
				object[] values = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++) {
					values[i] = i < args.Count && !args[i].IsNil() ? args[i].ToObject(parameters[i].ParameterType) : null;
				}
				object result = method.Invoke(target, values);
				return result == null ? DynValue.Nil : DynValue.FromObject(context.GetScript(), result);
			}, functionName);
		}

		/// <summary>
		/// True if the condition is empty or evaluates to a true value.
		/// </summary>
		internal static bool IsTrue(string luaCondition) {
			if (string.IsNullOrEmpty(luaCondition)) return true;
			return Run("return " + luaCondition).AsBool;
		}
	}

	public static class DialogueLua {

		internal static string StringToTableIndex(string s) {
			return s.Replace(' ', '_').Replace('-', '_');
		}

		public static void SetVariable(string variable, object value) {
			GetTable("Variable").Set(StringToTableIndex(variable), ToLua(value));
		}

		public static Lua.Result GetQuestField(string quest, string field) {
			DynValue entry = GetTable("Item").Get(StringToTableIndex(quest));
			if (entry.Type != DataType.Table) return new Lua.Result(DynValue.Nil);
			return new Lua.Result(entry.Table.Get(StringToTableIndex(field)));
		}

		/// <summary>
		/// Sets a field of a quest's Lua table, creating the table if the quest has none.
		/// </summary>
		internal static void SetQuestField(string quest, string field, object value) {
			Table items = GetTable("Item");
			string key = StringToTableIndex(quest);
			if (items.Get(key).Type != DataType.Table) {
				items.Set(key, DynValue.NewTable(Lua.Environment));
				items.Get(key).Table.Set("Name", DynValue.NewString(quest));
			}
			items.Get(key).Table.Set(StringToTableIndex(field), ToLua(value));
		}

		/// <summary>
		/// Fills the Actor, Item and Variable tables from the database and runs its global user script.
		/// </summary>
		internal static void InitializeFromDatabase(DialogueDatabase database) {
			Lua.Environment.DoString("Actor = {}; Item = {}; Quest = Item; Variable = {}");
			foreach (Actor actor in database.actors) AddAsset("Actor", actor);
			foreach (Item item in database.items) AddAsset("Item", item);
			foreach (Field variable in database.variables) {
				GetTable("Variable").Set(StringToTableIndex(variable.title), FieldValue(variable));
			}
			Lua.Run(database.globalUserScript);
		}

		static void AddAsset(string tableName, Asset asset) {
			Table fields = new Table(Lua.Environment);
			fields.Set("Name", DynValue.NewString(asset.Name));
			foreach (Field field in asset.fields) {
				fields.Set(StringToTableIndex(field.title), FieldValue(field));
			}
			GetTable(tableName).Set(StringToTableIndex(asset.Name), DynValue.NewTable(fields));
		}

		static DynValue FieldValue(Field field) {
			switch (field.type) {
				case FieldType.Number:
					return DynValue.NewNumber(double.Parse(field.value, CultureInfo.InvariantCulture));
				case FieldType.Boolean:
					return DynValue.NewBoolean(field.value == "true");
				default:
					return DynValue.NewString(field.value);
			}
		}

		static DynValue ToLua(object value) {
			return value == null ? DynValue.Nil : DynValue.FromObject(Lua.Environment, value);
		}

		static Table GetTable(string name) {
			return Lua.Environment.Globals.Get(name).Table;
		}
	}
}
