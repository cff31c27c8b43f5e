using System.Collections.Generic;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// A queue over a linked list whose nodes stay reachable, so that callers can walk from
    /// First() or Last() and cut the queue before or after a node.
    /// </summary>
    public class LinkedQueue<T>
    {
        private LinkedList<T> list = new LinkedList<T>();

        public int Count
        {
            get { return list.Count; }
        }

        public void Enqueue(T item)
        {
            list.AddLast(item);
        }

        public T Dequeue()
        {
            T item = list.First.Value;
            list.RemoveFirst();
            return item;
        }

        public void Clear()
        {
            list.Clear();
        }

        /// <summary>
        /// The first node, or null when the queue is empty.
        /// </summary>
        public LinkedListNode<T> First()
        {
            return list.First;
        }

        public LinkedListNode<T> Last()
        {
            return list.Last;
        }

        public List<T> ToList()
        {
            return new List<T>(list);
        }

        /// <summary>
        /// Removes every node after node; node stays the last.
        /// </summary>
        public void RemoveNodeAfter(LinkedListNode<T> node)
        {
            while (list.Last != node)
            {
                list.RemoveLast();
            }
        }

        /// <summary>
        /// Removes every node before node; node becomes the first.
        /// </summary>
        public void RemoveNodeBefore(LinkedListNode<T> node)
        {
            while (list.First != node)
            {
                list.RemoveFirst();
            }
        }
    }
}
