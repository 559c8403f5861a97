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

        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set
            {
                if (systems.Remove(value))
                {
                    systems.Insert(0, value);
                }
            }
        }

        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject;

        private readonly List<BaseInputModule> modules = new List<BaseInputModule>();
        private GameObject currentSelected;
        private GameObject lastSelected;
        private bool selectionGuard;
        private bool hasFocus = true;

        // The UI object under the pointer; the host moves it with SetPointerOver
        public GameObject pointerOverGameObject { get; private set; }

        public GameObject currentSelectedGameObject => currentSelected;
        public GameObject lastSelectedGameObject => lastSelected;
        public bool isFocused => hasFocus;
        public bool alreadySelecting => selectionGuard;

        public BaseInputModule currentInputModule
        {
            get
            {
                foreach (var module in modules)
                {
                    if (module != null && module.isActiveAndEnabled)
                    {
                        return module;
                    }
                }
                return null;
            }
        }

        public void UpdateModules()
        {
            modules.Clear();
            modules.AddRange(GetComponents<BaseInputModule>());
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selectionGuard = true;
            if (selected == currentSelected)
            {
                selectionGuard = false;
                return;
            }
            ExecuteEvents.Execute(currentSelected, pointer, ExecuteEvents.deselectHandler);
            lastSelected = currentSelected;
            currentSelected = selected;
            ExecuteEvents.Execute(currentSelected, pointer, ExecuteEvents.selectHandler);
            selectionGuard = false;
        }

        // Host: the pointer moves onto target (null: off the UI); exit goes up the old hierarchy, enter up the new one
        public void SetPointerOver(GameObject target)
        {
            if (target == pointerOverGameObject)
            {
                return;
            }
            var data = new PointerEventData(this);
            for (var t = pointerOverGameObject != null ? pointerOverGameObject.transform : null; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            pointerOverGameObject = target;
            data.pointerEnter = target;
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (pointerOverGameObject != null && pointerOverGameObject.activeInHierarchy)
            {
                raycastResults.Add(new RaycastResult { gameObject = pointerOverGameObject, screenPosition = eventData.position });
            }
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(PointerEventData.MousePointerId);

        public bool IsPointerOverGameObject(int pointerId) => pointerOverGameObject != null && pointerOverGameObject.activeInHierarchy;

        protected virtual void OnEnable()
        {
            systems.Add(this);
            UpdateModules();
        }

        protected virtual void OnDisable()
        {
            systems.Remove(this);
        }

        protected virtual void Start()
        {
            if (currentSelected == null && firstSelectedGameObject != null)
            {
                SetSelectedGameObject(firstSelectedGameObject);
            }
        }

        protected virtual void OnApplicationFocus(bool focus)
        {
            hasFocus = focus;
        }
    }

    // The input module that feeds the system; the host may add one and call UpdateModules
    public abstract class BaseInputModule : MonoBehaviour
    {
    }
}
