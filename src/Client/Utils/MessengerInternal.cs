/*
 * A static table maps each event name to its combined handler delegate, with checks that the
 * Messenger add, remove and broadcast paths call around their own table updates. Adding a listener
 * registers the name with a null entry if it is new, and refuses a delegate type that differs from
 * the stored one. Removing needs an existing delegate of the same type, and an entry left null
 * afterwards is deleted. In REQUIRE_LISTENER mode, broadcasting an unregistered name throws.
 */
using System;
using System.Collections.Generic;

namespace Client.Utils
{
    /// <summary>
    /// The event table and checks shared by Messenger and its generic forms: one event name holds
    /// one handler signature, and a handler or broadcast of another signature is refused.
    /// </summary>
    public static class MessengerInternal
    {
        /// <summary>
        /// A null value means the name is registered but currently has no handler.
        /// </summary>
        public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

        public const MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

        public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
        {
            if (!eventTable.ContainsKey(eventType))
            {
                eventTable.Add(eventType, null);
            }

            Delegate d = eventTable[eventType];
            // Types must match exactly, so an event holding an Action<int> refuses an
            // Action<string>; a null entry accepts any type.
            if (d != null && d.GetType() != listenerBeingAdded.GetType())
            {
                throw new ListenerException(string.Format("Event {0} is handled by {1}; a {2} can't be added to it.", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
            }
        }

        public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
        {
            Delegate d;
            if (!eventTable.TryGetValue(eventType, out d) || d == null)
            {
                throw new ListenerException(string.Format("Event {0} has no listeners to remove.", eventType));
            }
            if (d.GetType() != listenerBeingRemoved.GetType())
            {
                throw new ListenerException(string.Format("Event {0} is handled by {1}; a {2} can't be removed from it.", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
            }
        }

        /// <summary>
        /// Drops an event whose last handler is gone, so that a later broadcast finds no entry.
        /// </summary>
        public static void OnListenerRemoved(string eventType)
        {
            // The indexer throws KeyNotFoundException for a name never added; this runs after the
            // caller has stored the reduced delegate.
            if (eventTable[eventType] == null)
            {
                eventTable.Remove(eventType);
            }
        }

        public static void OnBroadcasting(string eventType, MessengerMode mode)
        {
            // In any other mode a missing event passes this check.
            if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
            {
                throw new BroadcastException(string.Format("Event {0} is broadcast with no listener.", eventType));
            }
        }

        /// <summary>
        /// Built but not thrown here, so the caller decides where to throw it.
        /// </summary>
        public static BroadcastException CreateBroadcastSignatureException(string eventType)
        {
            return new BroadcastException(string.Format("Event {0} is broadcast with arguments its listeners don't take.", eventType));
        }

        public class BroadcastException : Exception
        {
            public BroadcastException(string msg) : base(msg)
            {
            }
        }

        public class ListenerException : Exception
        {
            public ListenerException(string msg) : base(msg)
            {
            }
        }
    }
}
