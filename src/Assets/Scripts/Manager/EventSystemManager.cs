using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds back the UI's input while something (a page switch, a popup's animation, a server call) is running:
/// each owner adds a hold under a key and removes it when done; events are accepted when no hold is left.
/// </summary>
public static class EventSystemManager
{
    /// <summary>
    /// An owner/key pair may be added more than once. Each Remove takes out one entry, so every Add
    /// needs its own Remove.
    /// </summary>
    static List<KeyValuePair<Object, string>> holds = new List<KeyValuePair<Object, string>>();
    static List<KeyValuePair<Object, string>> popupHolds = new List<KeyValuePair<Object, string>>();
    static EventSystem heldSystem;

    public static bool isAcceptingEvent
    {
        get
        {
            // These are UnityEngine.Object owners, so destroyed owners compare equal to null and
            // are dropped here. A destroyed owner cannot hold input forever, but only once this is
            // read.
            holds.RemoveAll(x => x.Key == null);
            popupHolds.RemoveAll(x => x.Key == null);
            return holds.Count == 0 && popupHolds.Count == 0;
        }
    }

    public static EventSystem GetEventSystem()
    {
        if (EventSystem.current == null)
        {
            EventSystem.current = new GameObject("EventSystem").AddComponent<EventSystem>();
        }
        return EventSystem.current;
    }

    public static void AddHold(Object owner, string key = "")
    {
        Add(holds, owner, key);
    }

    public static void RemoveHold(Object owner, string key = "")
    {
        Remove(holds, owner, key);
    }

    public static void AddPopupHold(Object owner, string key = "")
    {
        Add(popupHolds, owner, key);
    }

    public static void RemovePopupHold(Object owner, string key = "")
    {
        Remove(popupHolds, owner, key);
    }

    static void Add(List<KeyValuePair<Object, string>> list, Object owner, string key)
    {
        // A null key is stored as empty, so Remove with null or "" matches it.
        list.Add(new KeyValuePair<Object, string>(owner, key ?? string.Empty));
        UpdateEventSystem();
    }

    static void Remove(List<KeyValuePair<Object, string>> list, Object owner, string key)
    {
        int index = list.FindIndex(x => x.Key == owner && x.Value == (key ?? string.Empty));
        if (index >= 0)
        {
            list.RemoveAt(index);
        }
        UpdateEventSystem();
    }

    static void UpdateEventSystem()
    {
        // A disabled system may no longer be EventSystem.current. The last one seen is kept so it
        // can be turned back on.
        EventSystem system = EventSystem.current != null ? EventSystem.current : heldSystem;
        if (system != null)
        {
            system.enabled = isAcceptingEvent;
            heldSystem = system;
        }
    }
}
