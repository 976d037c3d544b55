// Stands in for the Unity engine's event system: the types the game names, no input handling.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class EventSystem : UIBehaviour { }

    public class PointerEventData { }
}
