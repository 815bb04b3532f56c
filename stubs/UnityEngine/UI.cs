// Stand-in for Unity's UnityEngine.UI namespace, which game files import but use nothing from; it holds
// the text widget type only so that the namespace exists.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }
}
