namespace TalvaBex.Param
{
    class BooleanParam : IParam
    {
        private bool value;

        public BooleanParam(bool value)
        {
            this.value = value;
        }

        /// <summary>
        /// Method that returns the object as a string
        /// </summary>
        public string toStr()
        {
            // Always a single character, "1" for true and "0" for false.
            return (value ? "1" : "0");
        }
    }
}
