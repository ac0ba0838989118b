// Stand-in for Rewired (input devices): custom controllers whose elements code sets, and the maps from their elements to actions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

    public enum ControllerElementType { Axis, Button }

    public sealed class ControllerElementIdentifier
    {
        internal float value;
        internal ControllerElementIdentifier(int id, string name) { this.id = id; this.name = name; }

        public int id { get; }
        public string name { get; }
        /// <summary>
        /// The type is whichever setter wrote the element last (Button before any), whereas in
        /// Rewired it is fixed by the controller's definition.
        /// </summary>
        public ControllerElementType elementType { get; internal set; } = ControllerElementType.Button;
    }

    public abstract class Controller
    {
        readonly List<ControllerElementIdentifier> elements = new List<ControllerElementIdentifier>();
        readonly Dictionary<string, ControllerElementIdentifier> byName = new Dictionary<string, ControllerElementIdentifier>();

        /// <summary>
        /// The tag argument is dropped here, though Rewired keeps it as the controller's tag.
        /// </summary>
        protected Controller(int id, ControllerType type, string name, string tag)
        {
            this.id = id;
            this.type = type;
            this.name = name;
        }

        public int id { get; }
        public ControllerType type { get; }
        public string name { get; set; }
        public bool enabled { get; set; } = true;

        public ControllerElementIdentifier GetElementIdentifierById(int elementIdentifierId) =>
            elementIdentifierId >= 0 && elementIdentifierId < elements.Count ? elements[elementIdentifierId] : null;

        internal ControllerElementIdentifier Element(string elementName)
        {
            if (byName.TryGetValue(elementName, out var e)) return e;
            // An element is made the first time its name is set, with the next index as its id
            // (the first is 0), so a lookup by id is a list index; a Rewired custom controller has
            // only the elements defined in its editor.
            elements.Add(e = new ControllerElementIdentifier(elements.Count, elementName));
            return byName[elementName] = e;
        }

        internal ControllerElementIdentifier Find(string elementName) => byName.TryGetValue(elementName, out var e) ? e : null;
    }

    public sealed class CustomController : Controller
    {
        internal CustomController(int id, int sourceControllerId, string tag)
            : base(id, ControllerType.Custom, tag ?? "Custom Controller " + sourceControllerId, tag)
        {
            this.sourceControllerId = sourceControllerId;
        }

        public int sourceControllerId { get; }

        public void SetAxisValue(string name, float value) => Set(Element(name), value, ControllerElementType.Axis);
        public void SetButtonValue(string name, bool value) => Set(Element(name), value ? 1f : 0f, ControllerElementType.Button);
        public void SetButtonValueById(int elementIdentifierId, bool value) => Set(ById(elementIdentifierId), value ? 1f : 0f, ControllerElementType.Button);

        ControllerElementIdentifier ById(int elementIdentifierId)
        {
            var e = GetElementIdentifierById(elementIdentifierId);
            if (e == null) Debug.LogError("Rewired: custom controller '" + name + "' has no element with id " + elementIdentifierId + ".");
            return e;
        }

        static void Set(ControllerElementIdentifier e, float value, ControllerElementType type)
        {
            if (e == null) return;
            e.value = value;
            e.elementType = type;
        }
    }

    public sealed class ControllerMap
    {
        readonly List<ActionElementMap> maps = new List<ActionElementMap>();

        internal ControllerMap(Controller controller)
        {
            this.controller = controller;
            // Each action is bound to the element of the same name, and only to elements that
            // already exist, so an element first set after AddController stays unmapped; Rewired
            // instead loads the maps authored in its editor.
            foreach (var action in ReInput.mapping.names) AddDefault(action.Key, action.Value);
        }

        public Controller controller { get; }
        public int controllerId => controller.id;
        public ControllerType controllerType => controller.type;
        public bool enabled { get; set; } = true;
        public string categoryName { get; set; } = "Default";
        public string layoutName { get; set; } = "Default";
        public IEnumerable<ActionElementMap> AllMaps => maps;
        public IEnumerable<ActionElementMap> ButtonMaps => maps.Where(m => m.elementType == ControllerElementType.Button);

        internal void AddDefault(int actionId, string actionName)
        {
            var e = controller.Find(actionName);
            if (e != null) maps.Add(new ActionElementMap(this, actionId, e));
        }
    }

    public sealed class ActionElementMap
    {
        readonly ControllerElementIdentifier element;

        internal ActionElementMap(ControllerMap controllerMap, int actionId, ControllerElementIdentifier element)
        {
            this.controllerMap = controllerMap;
            this.actionId = actionId;
            this.element = element;
        }

        public ControllerMap controllerMap { get; }
        public int actionId { get; }
        public int elementIdentifierId => element.id;
        public ControllerElementType elementType => element.elementType;
        internal float value => element.value;
    }
}
