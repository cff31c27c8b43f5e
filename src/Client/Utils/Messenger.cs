/*
 * No-argument variant of the string-keyed messenger. Callback listeners are merged into one
 * delegate per event name, and Broadcast invokes them in the order they were added. The table is
 * taken from MessengerInternal.eventTable, like the generic arities, and MessengerInternal checks
 * run before each add, remove and broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Utils
{
    public static class Messenger
    {
        #region Internal variables

        private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

        #endregion

        #region AddListener

        //No parameters
        public static void AddListener( string eventType, Callback handler )
        {
            // The indexer read below throws if the key is missing, so the entry must exist by
            // then; the cast needs null or a Callback.
            MessengerInternal.OnListenerAdding(eventType, handler);
            //Add more event to the same delegate
            eventTable[eventType] = (Callback)eventTable[eventType] + handler;
        }

        #endregion

        #region RemoveListener

        //No parameters
        public static void RemoveListener( string eventType, Callback handler )
        {
            MessengerInternal.OnListenerRemoving(eventType, handler);
            // Removes the last matching instance of handler, leaving null once none remain.
            eventTable[ eventType ] = (Callback)eventTable[ eventType ] - handler;
            MessengerInternal.OnListenerRemoved(eventType);
        }

        #endregion

        #region Broadcast

        //No parameters
        public static void Broadcast( string eventType ) { Broadcast( eventType, MessengerInternal.DEFAULT_MODE ); }

        //No parameters
        public static void Broadcast( string eventType, MessengerMode mode )
        {
            MessengerInternal.OnBroadcasting(eventType, mode);
            Delegate d;
            // A missing event does nothing; a null or differently typed stored delegate throws a
            // signature exception.
            if( eventTable.TryGetValue( eventType, out d ) )
            {
                Callback callback = d as Callback;

                if ( callback != null ) callback();
                else throw MessengerInternal.CreateBroadcastSignatureException( eventType );
            }
        }

        #endregion
    }
}
