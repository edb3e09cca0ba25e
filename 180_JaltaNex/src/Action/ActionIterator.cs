/*
 * Keeps a movable cursor over a list of actions. Current reads the element at CurrentIndex, Next
 * and Previous step one place and return the new element, and focus jumps to a given action. The
 * list is held by reference and not copied, so changes the caller makes to it are seen here.
 */
using System;
using System.Collections.Generic;

namespace JaltaNex.Action
{
    internal class ActionIterator : ICustomIterator<ActionBase>
    {
        private System.Collections.Generic.List<ActionBase> actions;
        private int _currentIndex;
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set { _currentIndex = value; }
        }

        public ActionIterator(List<ActionBase> actions)
        {
            this.actions = actions;
            CurrentIndex = 0;
        }

        public bool hasNext()
        {
            // True only if one more step stays inside the list. With 3 actions, index 1 gives 2 <
            // 3, which is true, and index 2 gives 3 < 3, which is false.
            return CurrentIndex + 1 < actions.Count;
        }

        public bool hasPrevious()
        {
            return CurrentIndex - 1 >= 0;
        }

        public ActionBase Current
        {
            get
            {
                return actions[CurrentIndex];
            }
        }

        public ActionBase Next
        {
            get
            {
                // Stepping past either end throws IndexOutOfRangeException and leaves CurrentIndex
                // unchanged.
                if (hasNext())
                {
                    CurrentIndex++;
                    return Current;
                }
                else
                {
                    throw new IndexOutOfRangeException("ActionBase list does not contain an element for index " + (CurrentIndex + 1));
                }
            }
        }

        public ActionBase Previous
        {
            get
            {
                if (hasPrevious())
                {
                    CurrentIndex--;
                    return Current;
                }
                else
                {
                    throw new IndexOutOfRangeException("ActionBase list does not contain an element for index " + (CurrentIndex - 1));
                }
            }
        }

        public bool focus(ActionBase elem2focus)
        {
            // Returns at the first == match and moves the cursor there. Without a match the cursor
            // stays put and false is returned.
            for (int i = 0; i < actions.Count; i++)
            {
                if (actions[i] == elem2focus)
                {
                    CurrentIndex = i;
                    return true;
                }
            }
            return false;
        }
    }
}
