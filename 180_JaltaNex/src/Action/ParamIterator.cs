/*
 * Walks the parameters of one action with the same kind of cursor as the action iterator, taking
 * its list from the action's ActionParams at construction.
 */
using System;
using System.Collections.Generic;

namespace JaltaNex.Action
{
    internal class ParamIterator : ICustomIterator<ParamaterBase>
    {
        private List<ParamaterBase> paramaters;
        private int _currentIndex;
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set { _currentIndex = value; }
        }

        public ParamIterator(ActionBase action)
        {
            // The list reference is read once here, so if ActionParams is later replaced on the
            // action, this iterator does not see the new list.
            paramaters = action.ActionParams;
            CurrentIndex = 0;
        }

        public bool hasNext()
        {
            return CurrentIndex + 1 < paramaters.Count;
        }

        public bool hasPrevious()
        {
            return CurrentIndex - 1 >= 0;
        }

        public ParamaterBase Current
        {
            get
            {
                return paramaters[CurrentIndex];
            }
        }

        public ParamaterBase Next
        {
            get
            {
                // Unlike the action iterator, the index moves here without a bounds check. hasNext
                // and hasPrevious tell whether a step lands on an element.
                CurrentIndex++;
                return Current;
            }
        }

        public ParamaterBase Previous
        {
            get
            {
                CurrentIndex--;
                return Current;
            }
        }

        public bool focus(ParamaterBase elem2focus)
        {
            // The first match by == wins, and no match leaves the cursor unchanged.
            for (int i = 0; i < paramaters.Count; i++)
            {
                if (paramaters[i] == elem2focus)
                {
                    CurrentIndex = i;
                    return true;
                }
            }
            return false;
        }
    }
}
