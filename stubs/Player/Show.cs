// The start's `show`: prints what a player would see of the active UI, and the sounds that play.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Writes as text what Unity's player would draw and play: a parents-first walk of active objects,
/// skipping inactive subtrees, names each by its slash path ([n] among same-named siblings) and
/// prints its labels, inputs, bars, toggles, buttons and playing sounds, then last frame's IMGUI
/// captions.
/// </summary>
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

    /// <summary>The object's path from its root; where siblings share a name, "[n]" tells them apart.</summary>
    public static string PathOf(GameObject go)
    {
        var path = Step(go.transform);
        for (var t = go.transform.parent; t != null; t = t.parent) path = Step(t) + "/" + path;
        return path;
    }

    static string Step(Transform t)
    {
        if (t.parent == null) return t.name;
        int same = 0, index = 0;
        for (int i = 0; i < t.parent.childCount; i++)
        {
            var sibling = t.parent.GetChild(i);
            if (sibling == t) index = same;
            if (sibling.name == t.name) same++;
        }
        return same > 1 ? t.name + "[" + index + "]" : t.name;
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
            foreach (var bar in go.GetComponents<UIProgressBar>())
                o.WriteLine($"slider {path} = {bar.value:0.##}");
            foreach (var toggle in go.GetComponents<UIToggle>())
                o.WriteLine($"toggle {path} = {toggle.value}");
            foreach (var button in go.GetComponents<UIButton>())
                o.WriteLine($"button {path}" + (button.isEnabled ? "" : " (disabled)"));
            foreach (var source in go.GetComponents<AudioSource>())
                if (source.enabled && source.isPlaying) o.WriteLine($"sound  {path}: {source.clip.name} (volume {source.volume:0.##})");
        }
        foreach (var caption in GUI.HostCaptions)
            o.WriteLine($"gui    \"{caption}\"");
    }
}
