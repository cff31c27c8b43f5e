/*
 * One-argument variant of the string-keyed messenger. Callback<T> listeners are combined into a
 * single delegate per event name and invoked by Broadcast. The table comes from
 * MessengerInternal.eventTable, the same source the other arities use, and MessengerInternal runs
 * its checks before every add, remove and broadcast.
 */
using System;
using System.Collections.Generic;
using Client.Utils;

namespace Client.Utils
{
    //One parameter
    public static class Messenger< T >
    {
        private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

        #region AddListener

        //One parameter
        public static void AddListener( string eventType, Callback< T > handler )
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            // The indexer read throws if the key is absent, so the entry must exist by this point.
            // The cast needs the stored value to be null or a Callback<T>, and adding to null
            // yields just the handler.
            eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
        }

        #endregion

        #region RemoveListener

        //One parameter
        public static void RemoveListener( string eventType, Callback< T > handler )
        {
            MessengerInternal.OnListenerRemoving(eventType, handler);
            // Delegate subtraction removes the last matching instance of handler; removing the
            // only one leaves null.
            eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
            MessengerInternal.OnListenerRemoved(eventType);
        }

        #endregion

        #region Broadcast

        //One parameter
        //No mode parameter
        public static void Broadcast( string eventType, T arg1 )
        {
            Broadcast( eventType, arg1, MessengerInternal.DEFAULT_MODE );
        }

        //One parameter
        public static void Broadcast( string eventType, T arg1, MessengerMode mode )
        {
            MessengerInternal.OnBroadcasting(eventType, mode);
            Delegate d;
            // An event with no entry is ignored. A stored value that is null or of another
            // delegate type fails the as-cast and throws a signature exception.
            if( eventTable.TryGetValue( eventType, out d ) )
            {
                Callback< T > callback = d as Callback< T >;

                if ( callback != null ) callback( arg1 );
                else throw MessengerInternal.CreateBroadcastSignatureException( eventType );
            }
        }

        #endregion
    }
}
