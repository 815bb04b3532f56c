// Stand-in for NGUI's EventDelegate: a method on a component, wired in a prefab as target +
// methodName, run through reflection; a list of them runs in order. A method that takes arguments
// gets them from parameters: each the value of a field or property (field) of an object (obj).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public List<Parameter> parameters = new List<Parameter>();

	[System.Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;

		public object value
		{
			get
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				PropertyInfo p = obj.GetType().GetProperty(@field, flags);
				return p != null ? p.GetValue(obj) : obj.GetType().GetField(@field, flags).GetValue(obj);
			}
		}
	}

	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		MethodInfo m = null;
		foreach (MethodInfo c in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (c.Name == methodName && c.GetParameters().Length == parameters.Count) { m = c; break; }
		if (m == null) { Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name); return; }
		m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, parameters.ConvertAll(p => p.value).ToArray(), null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}
}
