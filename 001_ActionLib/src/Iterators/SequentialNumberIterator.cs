/*
 * Steps an integer through the closed range min to max, starting at min. In cyclic mode, stepping
 * past either end wraps to the other end and returns true. Otherwise the value stays put and the
 * step returns false.
 */
namespace ActionLib.Iterators
{
    class SequentialNumberIterator : IIterable<int>
    {
        private int min;
        private int max;
        public int Value { get; set; }

        public SequentialNumberIterator(int min, int max, bool isCyclic = true)
        {
            Value = min;
            this.max = max;
            this.min = min;
            IsCyclic = isCyclic;
        }
        public bool next()
        {
            // Example with min 1 and max 3: from 3, next gives 1 when cyclic, or else returns
            // false with Value still 3.
            if (Value+1 > max)
            {
                if(IsCyclic)
                {
                    Value = min;
                    return true;
                }
                else
                    return false;
            }
            else
            {
                Value += 1;
                return true;
            }
        }

        public bool previous()
        {
            if (Value-1 < min)
            {
                if (IsCyclic)
                {
                    Value = max;
                    return true;
                }
                else
                    return false;
            }
            else
            {
                Value -= 1;
                return true;
            }
        }

        public int Current
        {
            get { return Value; }
            // Values outside min to max are dropped without an error, while the public Value
            // setter has no such range check.
            set { if(value>=min && value <= max)  Value = value; }
        }
        private bool isCyclic;
        public bool IsCyclic
        {
            get { return isCyclic; }
            set { isCyclic = value; }
        }

        
    }
}
