// Stand-in for the namespaces of Unity's own UI (UnityEngine.UI) and event system
// (UnityEngine.EventSystems): the game's files import them but use none of their types; a
// namespace exists for the compiler only with a type in it, so each holds its main component.
namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
