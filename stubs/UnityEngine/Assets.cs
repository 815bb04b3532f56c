// Stand-in for UnityEngine.ScriptableObject and TextAsset: assets that Resources.Load gives.
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Empty here, unlike Unity's ScriptableObject, which also offers CreateInstance.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }

        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }
}
