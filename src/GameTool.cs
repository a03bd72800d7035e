/*
 * A process-wide event registry: MonoBehaviours register callbacks per EventID in a static
 * dictionary, and PostEvent calls each with the sender and an optional parameter. Registrations
 * outlive scene loads until their owner is destroyed and a post removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameTool
{
    public enum EventID
    {
        UpdateCoin
    }

    public static class EventDispatcherExtension
    {
        /// <summary>
        /// Each entry pairs an owner with a callback; registering the same pair twice makes it run
        /// twice per post.
        /// </summary>
        private static readonly Dictionary<EventID, List<(MonoBehaviour owner, Action<object, object> callback)>> listeners =
            new Dictionary<EventID, List<(MonoBehaviour owner, Action<object, object> callback)>>();

        public static void RegisterListener(this MonoBehaviour listener, EventID id, Action<object, object> callback)
        {
            if (!listeners.TryGetValue(id, out List<(MonoBehaviour owner, Action<object, object> callback)> list))
            {
                list = new List<(MonoBehaviour owner, Action<object, object> callback)>();
                listeners[id] = list;
            }
            list.Add((listener, callback));
        }

        public static void RemoveListener(this MonoBehaviour listener, EventID id, Action<object, object> callback)
        {
            if (listeners.TryGetValue(id, out List<(MonoBehaviour owner, Action<object, object> callback)> list))
            {
                // Removes every entry with this owner and an equal delegate; a separately created
                // lambda does not match.
                list.RemoveAll(l => ReferenceEquals(l.owner, listener) && l.callback == callback);
            }
        }

        /// <summary>Calls every live listener of id with (sender, param); destroyed listeners are dropped.</summary>
        public static void PostEvent(this MonoBehaviour sender, EventID id, object param = null)
        {
            if (!listeners.TryGetValue(id, out List<(MonoBehaviour owner, Action<object, object> callback)> list))
            {
                return;
            }
            // Unity's == null is true for destroyed objects, so their entries are dropped here.
            list.RemoveAll(l => l.owner == null);
            // Iterating a copy lets callbacks register or remove listeners during the post.
            foreach ((MonoBehaviour owner, Action<object, object> callback) in list.ToArray())
            {
                if (owner != null)
                {
                    callback(sender, param);
                }
            }
        }
    }
}
