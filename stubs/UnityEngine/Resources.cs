// Stand-in for UnityEngine.Resources: loads what the game keeps in the folder Resources/ beside the
// program (AppContext.BaseDirectory; the game's project copies src/Resources there). A path is written
// as the game writes it: subfolders with '/', no extension; case does not matter.
//   PATH.xml or PATH.prefab.xml whose root element is GameObject: a prefab (Load, Load<GameObject>,
//                    or Load<C> for the component C on its root)
//   PATH.xml or PATH.asset.xml whose root element names a ScriptableObject type: an asset
//   PATH.any-other   a TextAsset (text, bytes), e.g. Story.txt, Jobs.txt; any file, asked as TextAsset
// Art (Texture2D, Sprite, AudioClip, Material, ...) asked by its type: a blank object of that type named
// after the path. What is loaded stays loaded (the same object on each Load); a prefab is a template that
// never wakes (no Awake/Start) and Instantiate copies it.
//
// The XML form of a prefab:
//   <GameObject name="Popup" active="true" tag="Untagged" layer="0">     the root; name defaults to the file's
//     <Transform localPosition="0,10,0" localScale="1,1,1" />              the object's Transform (optional)
//     <Popup title="Hello" count="3" mode="Big" color="1,0,0,1" label="Panel/Label" icon="Icons/knife">
//       <lines>first line</lines>                                            a List<T> or T[]: one child each
//       <lines>second line</lines>
//       <reward item="Knife" amount="2" />                                   a [Serializable] class: its fields
//       <targets>Panel/Label#UILabel</targets>
//     </Popup>
//     <GameObject name="Panel" active="false"> ... </GameObject>            a child object, same form
//   </GameObject>
// An asset's root element is the asset's type name; its attributes and children set its fields the same way:
//   <GameManagerConstructor BuffMan="BuffManager" GameMan="GameManager"><PartyMan><shopTiers/></PartyMan></GameManagerConstructor>
// Elements for components and assets are named by type name (or full name, for a type in a namespace),
// looked up in Assembly-CSharp and the other loaded assemblies. A field (public or [SerializeField]; else a public settable
// property) is set from the attribute or child element of its name: numbers and bools invariant, enums by
// name ("A, B" for flags), Vector2/3/4, Quaternion, Rect and other float structs as "x,y,z,..." in field
// order, Color as "r,g,b" or "r,g,b,a". A field holding an Object is a path in the same file from the
// root ("." is the root, "Panel/Label" a child): that GameObject, or its component of the field's type
// ("Path#TypeName" picks one); failing that, the name of another resource, loaded as the field's type.
// Fields not written keep what Unity's serializer leaves: "" for strings, empty arrays and lists, new
// plain [Serializable] objects; the other fields keep their initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, string> files;   // "kind:path" (lower case, no extension) -> file
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(path)?.GetComponent(type);
            if (type == typeof(TextAsset)) return Text(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { var a = Asset(path); return type.IsInstanceOfType(a) ? a : null; }
            if (type == typeof(Object)) return Prefab(path) ?? Asset(path) ?? (Object)Text(path);
            return Cached("art:" + type.FullName + ":" + Key(path), () =>
            {
                var art = Cloner.Create(type);
                art.name = path.Substring(path.LastIndexOf('/') + 1);
                return art;
            });
        }

        public static void UnloadUnusedAssets() { }

        internal static void Forget() { files = null; loaded.Clear(); }

        static string Key(string path) { return path.Replace('\\', '/').Trim('/').ToLowerInvariant(); }

        static string File(string kind, string path)
        {
            if (kind == "prefab" || kind == "asset")
            {
                var xml = File("text", path);
                return File(kind + "!", path) ?? (xml != null && xml.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && RootKind(xml) == kind ? xml : null);
            }
            if (files == null)
            {
                files = new Dictionary<string, string>();
                string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(root))
                    foreach (var f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                        string lower = rel.ToLowerInvariant();
                        string key = lower.EndsWith(".prefab.xml") ? "prefab!:" + rel.Substring(0, rel.Length - 11)
                                   : lower.EndsWith(".asset.xml") ? "asset!:" + rel.Substring(0, rel.Length - 10)
                                   : "text:" + (rel.Contains('.') && rel.LastIndexOf('.') > rel.LastIndexOf('/') ? rel.Substring(0, rel.LastIndexOf('.')) : rel);
                        files.TryAdd(key.ToLowerInvariant(), f);
                    }
            }
            return files.TryGetValue(kind + ":" + Key(path), out var file) ? file : null;
        }

        // what a plain .xml file holds, by its root element
        static string RootKind(string file)
        {
            string root;
            try { using (var r = System.Xml.XmlReader.Create(file)) { r.MoveToContent(); root = r.LocalName; } }
            catch (System.Xml.XmlException) { return "text"; }
            return root == "GameObject" ? "prefab" : XmlAssetReader.FindType(root, typeof(ScriptableObject), null) != null ? "asset" : "text";
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (loaded.TryGetValue(key, out var o) && !Object.IsNull(o)) return o;
            o = make();
            if (o != null) loaded[key] = o;
            return o;
        }

        static string BaseName(string file)
        {
            var n = Path.GetFileName(file);
            foreach (var suffix in new[] { ".prefab.xml", ".asset.xml" })
                if (n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)) return n.Substring(0, n.Length - suffix.Length);
            return Path.GetFileNameWithoutExtension(n);
        }

        static TextAsset Text(string path)
        {
            var file = File("text", path);
            return file == null ? null : (TextAsset)Cached("text:" + Key(path), () => new TextAsset(Path.GetFileNameWithoutExtension(file), System.IO.File.ReadAllBytes(file)));
        }

        static GameObject Prefab(string path)
        {
            var key = "prefab:" + Key(path);
            if (loaded.TryGetValue(key, out var o) && !Object.IsNull(o)) return (GameObject)o;
            var file = File("prefab", path);
            if (file == null) return null;
            var reader = new XmlAssetReader(file);
            var root = XDocument.Load(file).Root;
            var go = reader.ReadGameObject(root, null, BaseName(file));
            loaded[key] = go;      // before the references, so that prefabs may name each other
            reader.ResolveReferences(go);
            return go;
        }

        static ScriptableObject Asset(string path)
        {
            var key = "asset:" + Key(path);
            if (loaded.TryGetValue(key, out var o) && !Object.IsNull(o)) return (ScriptableObject)o;
            var file = File("asset", path);
            if (file == null) return null;
            var reader = new XmlAssetReader(file);
            var root = XDocument.Load(file).Root;
            var type = XmlAssetReader.FindType(root.Name.LocalName, typeof(ScriptableObject), file);
            var asset = (ScriptableObject)Cloner.Create(type);
            asset.name = BaseName(file);
            reader.SetFields(asset, root);
            loaded[key] = asset;
            reader.ResolveReferences(null);
            return asset;
        }
    }

    // reads the XML form described in Resources.cs
    internal sealed class XmlAssetReader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly string file;
        readonly List<(string path, Type type, Action<object> set)> references = new List<(string, Type, Action<object>)>();
        readonly List<Action> structResets = new List<Action>();   // a struct holding references is stored again once they are set

        internal XmlAssetReader(string file) { this.file = file; }

        internal static Type FindType(string name, Type baseType, string file)
        {
            if (!types.TryGetValue(name, out var type))
            {
                // the game's scripts, as Unity names their assembly, may not be loaded yet
                try { Assembly.Load("Assembly-CSharp"); } catch (FileNotFoundException) { }
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(Object).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
                    .OrderBy(t => t.FullName == name ? 0 : 1).FirstOrDefault();
                types[name] = type;
            }
            if ((type == null || !baseType.IsAssignableFrom(type)) && file == null) return null;
            if (type == null || !baseType.IsAssignableFrom(type))
                throw new InvalidDataException(file + ": no " + baseType.Name + " type named '" + name + "'");
            return type;
        }

        internal GameObject ReadGameObject(XElement e, Transform parent, string defaultName)
        {
            var go = new GameObject((string)e.Attribute("name") ?? defaultName, true);
            go.activeFlag = (string)e.Attribute("active") != "false";
            go.tag = (string)e.Attribute("tag") ?? go.tag;
            go.layer = e.Attribute("layer") != null ? int.Parse((string)e.Attribute("layer"), CultureInfo.InvariantCulture) : 0;
            if (parent != null) go.transform.SetParentQuiet(parent);
            foreach (var child in e.Elements())
            {
                string n = child.Name.LocalName;
                if (n == "GameObject") ReadGameObject(child, go.transform, "GameObject");
                else if (n == "Transform") SetFields(go.transform, child);
                else SetFields(go.AddComponent(FindType(n, typeof(Component), file)), child);
            }
            return go;
        }

        // sets the fields named by the element's attributes and child elements
        internal void SetFields(object target, XElement e)
        {
            var type = target.GetType();
            foreach (var a in e.Attributes())
            {
                Member(type, a.Name.LocalName, out var mt, out var set);
                Assign(a.Value, null, mt, v => set(target, v));
            }
            foreach (var group in e.Elements().GroupBy(c => c.Name.LocalName))
            {
                Member(type, group.Key, out var mt, out var set);
                var items = group.ToList();
                var elem = mt.IsArray ? mt.GetElementType() : mt.IsGenericType && mt.GetGenericTypeDefinition() == typeof(List<>) ? mt.GetGenericArguments()[0] : null;
                if (elem == null) { Assign(items[0].Value, items[0], mt, v => set(target, v)); continue; }
                IList list = mt.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(mt);
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    if (!mt.IsArray) list.Add(elem.IsValueType ? Activator.CreateInstance(elem) : null);
                    Assign(items[i].Value, items[i], elem, v => list[index] = v);
                }
                set(target, list);
            }
            Cloner.FillDefaults(target);
        }

        void Member(Type type, string name, out Type memberType, out Action<object, object> set)
        {
            var field = Cloner.SerializedFields(type).FirstOrDefault(f => f.Name == name);
            if (field != null) { memberType = field.FieldType; set = field.SetValue; return; }
            var prop = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (prop != null && prop.CanWrite) { memberType = prop.PropertyType; set = prop.SetValue; return; }
            throw new InvalidDataException(file + ": " + type.Name + " has no field '" + name + "'");
        }

        void Assign(string text, XElement e, Type type, Action<object> set)
        {
            if (typeof(Object).IsAssignableFrom(type)) { if (text.Trim() != "") references.Add((text.Trim(), type, set)); return; }
            if (e != null && type != typeof(string) && (e.HasAttributes || e.HasElements || !type.IsValueType))
            {
                var value = type.IsValueType ? Activator.CreateInstance(type) : Cloner.New(type);
                SetFields(value, e);
                set(value);
                if (type.IsValueType) structResets.Add(() => set(value));
                return;
            }
            set(Parse(text, type));
        }

        object Parse(string text, Type type)
        {
            var inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(bool)) return bool.Parse(text.Trim());
            if (type.IsPrimitive) return Convert.ChangeType(text.Trim(), type, inv);
            if (type.IsValueType)
            {
                var parts = text.Split(',').Select(p => float.Parse(p.Trim(), inv)).ToList();
                if (type.Name == "Color" && parts.Count == 3) parts.Add(1f);
                object value = Activator.CreateInstance(type);
                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(float)).ToArray();
                for (int i = 0; i < parts.Count && i < fields.Length; i++) fields[i].SetValue(value, parts[i]);
                return value;
            }
            throw new InvalidDataException(file + ": cannot read '" + text + "' as " + type.Name);
        }

        // Object fields: a path in this file from the root, else another resource
        internal void ResolveReferences(GameObject root)
        {
            foreach (var (path, type, set) in references)
            {
                string p = path, typeName = null;
                if (p.Contains('#')) { typeName = p.Substring(p.IndexOf('#') + 1); p = p.Substring(0, p.IndexOf('#')); }
                Object found = null;
                if (root != null)
                {
                    var t = p == "." || p == "" ? root.transform : root.transform.Find(p);
                    if (t != null)
                        found = typeName != null ? t.gameObject.GetComponent(typeName)
                              : type == typeof(GameObject) || type == typeof(Object) ? t.gameObject
                              : typeof(Component).IsAssignableFrom(type) ? t.gameObject.GetComponent(type) : null;
                }
                if (found == null) found = Resources.Load(p, type);
                if (found == null || !type.IsInstanceOfType(found))
                    throw new InvalidDataException(file + ": '" + path + "' names no " + type.Name + " in the file or in Resources");
                set(found);
            }
            references.Clear();
            foreach (var reset in structResets) reset();
            structResets.Clear();
        }
    }
}
