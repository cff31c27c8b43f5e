using System;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// Pairs an Action to run with a float time value.
    /// </summary>
    public struct DelayedAction
    {
        public float time;
        public Action action;
    }
}
