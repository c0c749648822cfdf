// Stand-in for the Unity engine, which does not run here: the UI components the scripts use, and the
// click event that the scene wires to a button.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls)
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    /// <summary>The player presses it: onClick runs when it is active and interactable.</summary>
    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class CanvasScaler : Component
    {
        public float dynamicPixelsPerUnit = 1f;
    }
}
