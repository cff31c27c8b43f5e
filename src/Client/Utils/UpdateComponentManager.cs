using System.Collections.Generic;
using UnityEngine;

namespace Client.Utils
{
    /// <summary>
    /// Drives the registered UpdateComponents from one update call a frame: NONE runs them every
    /// frame, the other UPDATE_SPACE values once their interval of real time has passed, with the
    /// time summed since their last run. A component whose object is destroyed is dropped, however
    /// it was added: its update would reach what was destroyed with it.
    /// </summary>
    public class UpdateComponentManager : Singleton<UpdateComponentManager>
    {
        private class Entry
        {
            public UpdateComponent component;
            public float interval;
            public float deltaTime;
            public float fixedDeltaTime;
            public float realDeltaTime;
        }

        private List<Entry> entries = new List<Entry>();

        public void addAlwayUpdateComponet(UpdateComponent component, UPDATE_SPACE space)
        {
            add(component, space);
        }

        public void addUpdateComponent(UpdateComponent component, UPDATE_SPACE space)
        {
            add(component, space);
        }

        private void add(UpdateComponent component, UPDATE_SPACE space)
        {
            entries.Add(new Entry { component = component, interval = Interval(space) });
        }

        private static float Interval(UPDATE_SPACE space)
        {
            switch (space)
            {
                case UPDATE_SPACE.TENTH: return 0.1f;
                case UPDATE_SPACE.HALF_SECOND: return 0.5f;
                case UPDATE_SPACE.SECOND: return 1f;
                case UPDATE_SPACE.MINUTE: return 60f;
                default: return 0f;
            }
        }

        public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
        {
            // A component may register another while it runs; that one starts next frame.
            foreach (Entry entry in entries.ToArray())
            {
                Object unityObject = entry.component as Object;
                if (!ReferenceEquals(unityObject, null) && unityObject == null)
                {
                    entries.Remove(entry);
                    continue;
                }
                entry.deltaTime += deltaTime;
                entry.fixedDeltaTime += fixedDeltaTime;
                entry.realDeltaTime += realDeltaTime;
                if (entry.realDeltaTime >= entry.interval)
                {
                    entry.component.update(entry.deltaTime, entry.fixedDeltaTime, entry.realDeltaTime);
                    entry.deltaTime = entry.fixedDeltaTime = entry.realDeltaTime = 0f;
                }
            }
        }
    }
}
