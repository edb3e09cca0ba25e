namespace ZaldeVio.Plugin.US.Cashless30
{
    /// <summary>
    /// Parameters to use for a Cashless Session
    /// </summary>
    public class SessionThreadParams
    {
        /// <summary>
        /// StoreNumber
        /// </summary>
        public string storeNumber;

        /// <summary>
        /// LaneNumber
        /// </summary>
        public string laneNumber;

        /// <summary>
        /// BusinessDate
        /// </summary>
        public string businessDate;

        /// <summary>
        /// Timeout Value
        /// </summary>
        public int timeoutValue;

        /// <summary>
        /// Number of messages to swipe ahead.
        /// </summary>
        public int swipeAhead;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="pStoreNumber"></param>
        /// <param name="pLaneNumber"></param>
        /// <param name="pBusinessDate"></param>
        /// <param name="pTimeoutValue"></param>
        /// <param name="pSwipeAhead"></param>
        public SessionThreadParams(string pStoreNumber, 
                                   string pLaneNumber, 
                                   string pBusinessDate,
                                   int pTimeoutValue,
                                   int pSwipeAhead)
        {
            // Every value is stored exactly as passed, with no check for null, empty or range, so
            // a zero or negative timeout or swipe-ahead count reaches the session unchanged.
            storeNumber = pStoreNumber;
            laneNumber = pLaneNumber;
            // The business date is kept as a string, so its format is never checked here.
            businessDate = pBusinessDate;
            timeoutValue = pTimeoutValue;
            // The swipe-ahead count caps how many card swipes may be queued ahead of the one being
            // processed.
            swipeAhead = pSwipeAhead;
        }
    }
}
