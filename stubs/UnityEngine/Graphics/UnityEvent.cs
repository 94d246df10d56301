// Stand-in for the engine's UnityEvent: a list of runtime listeners called in order (not copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        // Listeners on destroyed engine objects are skipped, as the engine does.
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) if (!(call.Target is Object o) || o) call(); }
    }
}
