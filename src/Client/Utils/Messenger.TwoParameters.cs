/*
 * Two-argument variant of the string-keyed messenger: Callback<T, U> listeners are merged into one
 * delegate per event name, and Broadcast invokes them in the order they were added. The table is
 * taken from MessengerInternal.eventTable, like the other arities, and MessengerInternal checks
 * run before every add, remove and broadcast.
 */
using System;
using System.Collections.Generic;
using Client.Utils;

namespace Client.Utils
{
    //Two parameters
    public static class Messenger< T, U >
    {
        private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

        #region AddListener

        //Two parameters
        public static void AddListener( string eventType, Callback< T, U > handler )
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            // Reading the indexer throws when the key is absent, so the entry must already exist;
            // the stored value must be null or a Callback<T, U> for the cast to work.
            eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
        }

        #endregion

        #region RemoveListener

        //Two parameters
        public static void RemoveListener( string eventType, Callback< T, U > handler )
        {
            MessengerInternal.OnListenerRemoving(eventType, handler);
            // Subtraction drops the last matching instance of handler; once none remain the stored
            // value is null.
            eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
            MessengerInternal.OnListenerRemoved(eventType);
        }

        #endregion

        #region Broadcast

        //Two parameters
        //No mode parameter
        public static void Broadcast( string eventType, T arg1, U arg2 )
        {
            Broadcast( eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE );
        }

        //Two parameters
        //One mode parameter
        public static void Broadcast( string eventType, T arg1, U arg2, MessengerMode mode )
        {
            MessengerInternal.OnBroadcasting(eventType, mode);
            Delegate d;
            // An unknown event is ignored, while a null or mismatched stored delegate fails the
            // as-cast and throws a signature exception.
            if( eventTable.TryGetValue( eventType, out d ) )
            {
                Callback< T, U > callback = d as Callback< T, U >;

                if ( callback != null ) callback( arg1, arg2 );
                else throw MessengerInternal.CreateBroadcastSignatureException( eventType );
            }
        }

        #endregion
    }
}
