// Stand-in for Unity's UnityEngine.Events namespace, which game files import; it holds the callback type.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
