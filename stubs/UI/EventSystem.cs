// Stand-in for UnityEngine.EventSystems.EventSystem: current system, selection (deselect/select events), hover state set by the host.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.ResetStatics += () => systems.Clear();
        }

        // The first enabled system
        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject;

        private readonly List<BaseInputModule> modules = new List<BaseInputModule>();
        private GameObject hovered;

        public GameObject currentSelectedGameObject { get; private set; }
        // No longer kept by the engine: always null
        public GameObject lastSelectedGameObject => null;
        public bool isFocused { get; private set; } = true;
        // True while a selection change is sending its events
        public bool alreadySelecting { get; private set; }

        public BaseInputModule currentInputModule => modules.Find(m => m != null && m.isActiveAndEnabled);

        public void UpdateModules()
        {
            modules.Clear();
            modules.AddRange(GetComponents<BaseInputModule>());
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Cannot select " + selected + ": a selection change is still in progress.");
                return;
            }
            if (selected == currentSelectedGameObject)
            {
                return;
            }
            alreadySelecting = true;
            ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        // Host: the pointer moves onto target (null: off the UI); exit goes up the old hierarchy, enter up the new one
        public void SetPointerOver(GameObject target)
        {
            if (target == hovered)
            {
                return;
            }
            var data = new PointerEventData(this);
            for (var t = hovered != null ? hovered.transform : null; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            hovered = target;
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (IsPointerOverGameObject())
            {
                raycastResults.Add(new RaycastResult { gameObject = hovered });
            }
        }

        public bool IsPointerOverGameObject() => hovered != null && hovered.activeInHierarchy;

        // One pointer here: the id makes no difference
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();

        private void OnEnable()
        {
            systems.Add(this);
            UpdateModules();
        }

        private void OnDisable() => systems.Remove(this);

        private void Start()
        {
            if (currentSelectedGameObject == null && firstSelectedGameObject != null)
            {
                SetSelectedGameObject(firstSelectedGameObject);
            }
        }

        private void OnApplicationFocus(bool focus) => isFocused = focus;
    }

    // The input module that feeds the system; the host may add one and call UpdateModules
    public abstract class BaseInputModule : MonoBehaviour
    {
    }
}
