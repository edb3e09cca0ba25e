/*
 * Result of ITableLocatorDriver.GetTable for one tag: enabled and active flags, start and end
 * times, the assigned table and readiness status.
 */
using System;


namespace ZaldeVio.Contracts.TableLocator
{
    public class TagInfo 
    {
        public string TagId { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Active { get; set; }
        public DateTime StartDateTime { get; set; }
        public string TableId { get; set; }
        public string TableName { get; set; }
        public DateTime EndDateTime { get; set; }
        public string CustomerReadinessStatus { get; set; }
        public object Details { get; set; }
        /// <summary>
        /// Details is typed as object; ErrorCode and ErrorDescription accompany the Error flag.
        /// </summary>
        public bool Error { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
    }
}
