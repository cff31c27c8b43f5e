/*
 * Filters a set of setting toggles as a tree. FiltToggle runs this filter's own FiltImpl, then
 * each child in the order added. For bool arrays, each child gets the previous result as input.
 * For Toggle lists, every filter works on the same list in place. Children can hold children of
 * their own, so one call walks the whole subtree.
 */
using System.Collections.Generic;
using UI.Pad.Swing;
using UnityEngine.UI;

namespace UI.Pad.Settings
{
    public abstract class AbstractSettingFilter:ISettingFilter
    {


        /// <summary>
        /// Holds no duplicates, because AddFilter checks Contains before adding.
        /// </summary>
        public IList<ISettingFilter> childSettingFilters = new List<ISettingFilter>();
        public AbstractSettingFilter()
        { 
          
        }

        public AbstractSettingFilter(AbstractSettingFilter child)
        {
            AddFilter(child);
        }

        /// <summary>
        /// One ShowBodySettingFilter shared by every filter. ScreenSettingFilter uses it to enable
        /// screen toggles.
        /// </summary>
        public static ShowBodySettingFilter internalFilter = new ShowBodySettingFilter();
        
        public bool ContainsFilter(AbstractSettingFilter filter)
        {
            return childSettingFilters.Contains(filter);
        }
        public void AddFilter(AbstractSettingFilter filter)
        { 
            if(childSettingFilters.Contains(filter))
            {
                return ;
            }
            childSettingFilters.Add(filter);
        }

        /// <summary>
        /// Only AbstractSettingFilter instances are kept; any other ISettingFilter is silently
        /// ignored.
        /// </summary>
        public void AddFilter(ISettingFilter filter)
        {
            if (filter is AbstractSettingFilter)
            {
                AddFilter((AbstractSettingFilter)filter);
            }
        }

        public bool[] FiltToggle(bool[] toggles)
        {
            bool[] filtedToggles = FiltImpl(toggles);
            // Children see this filter's output, not the original array. So a child cannot undo
            // what a parent's FiltImpl removed.
            foreach(ISettingFilter filter in this.childSettingFilters)
            {
                filtedToggles = filter.FiltToggle(filtedToggles);
            }
            return filtedToggles; 
        }

        public void FiltToggle(IList<Toggle> toggles)
        {
            FiltImpl(toggles);
            foreach (ISettingFilter filter in this.childSettingFilters)
            {
                 filter.FiltToggle(toggles);
            }
        }
        public void RemoveFilter(ISettingFilter filter)
        {
            if (!childSettingFilters.Contains(filter))
            {
                return ;
            }
            childSettingFilters.Remove(filter);
        }
        public void RemoveAllChildren()
        {
            childSettingFilters.Clear();
        }
        public abstract bool[] FiltImpl(bool[] toggles);
        public abstract void FiltImpl(IList<Toggle> toggles);
    }
}
