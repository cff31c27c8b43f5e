/*
 * Three-argument variant of the string-keyed messenger: Callback<T, U, V> listeners are combined
 * per event name and invoked together by Broadcast. It uses the same MessengerInternal.eventTable
 * source as the other arities, so an event name registered with a different argument list clashes
 * here. MessengerInternal checks run before every add, remove and broadcast.
 */
using System;
using System.Collections.Generic;
using Client.Utils;

namespace Client.Utils
{
    //Three parameters
    public static class Messenger< T, U, V >
    {
        private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

        #region AddListener

        //Three parameters
        public static void AddListener( string eventType, Callback< T, U, V > handler )
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            // The indexer read needs the key to exist already, and the cast needs the stored value
            // to be null or a Callback<T, U, V>; combining with null gives the handler alone.
            eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
        }

        #endregion

        #region RemoveListener

        //Three parameters
        public static void RemoveListener( string eventType, Callback< T, U, V > handler )
        {
            MessengerInternal.OnListenerRemoving(eventType, handler);
            // Removes the last matching instance of handler, leaving null once none remain.
            eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
            MessengerInternal.OnListenerRemoved(eventType);
        }

        #endregion

        #region Broadcast

        //Three parameters
        //No mode parameter
        public static void Broadcast( string eventType, T arg1, U arg2, V arg3 )
        {
            Broadcast( eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE );
        }

        //Three parameters
        //One mode parameter
        public static void Broadcast( string eventType, T arg1, U arg2, V arg3, MessengerMode mode )
        {
            MessengerInternal.OnBroadcasting(eventType, mode);
            Delegate d;
            // A missing event does nothing. A null or differently typed stored delegate fails the
            // as-cast and throws a signature exception instead of being silently skipped.
            if( eventTable.TryGetValue( eventType, out d ) )
            {
                Callback< T, U, V > callback = d as Callback< T, U, V >;

                if ( callback != null ) callback( arg1, arg2, arg3 );
                else throw MessengerInternal.CreateBroadcastSignatureException( eventType );
            }
        }

        #endregion
    }
}
