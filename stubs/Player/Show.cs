// The start's `show`: prints what a player would see of the active UI.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Show
{
    /// <summary>Every active object under the live roots, parents first.</summary>
    public static IEnumerable<GameObject> Active()
    {
        var stack = new Stack<Transform>(Host.Roots.Where(r => r != null && r.activeSelf).Select(r => r.transform).Reverse());
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
                if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
        }
    }

    public static string PathOf(GameObject go)
    {
        var path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    public static void Print(TextWriter o)
    {
        foreach (var go in Active())
        {
            var path = PathOf(go);
            foreach (var label in go.GetComponents<UILabel>())
                if (label.enabled && !string.IsNullOrEmpty(label.text)) o.WriteLine($"label  {path}: {label.text}");
            foreach (var input in go.GetComponents<UIInput>())
                o.WriteLine($"input  {path}: {input.value}");
            foreach (var toggle in go.GetComponents<UIToggle>())
                o.WriteLine($"toggle {path} = {toggle.value}");
            foreach (var button in go.GetComponents<UIButton>())
                o.WriteLine($"button {path}" + (button.isEnabled ? "" : " (disabled)"));
        }
        foreach (var caption in GUI.HostCaptions)
            o.WriteLine($"gui    \"{caption}\"");
    }
}
