/*
 * Event payload carrying a bump bar status and an associated message id.
 */
using System;

namespace ZaldeVio.Contracts.BumpBar.Models
{
    public class BumpBarStatusChangedEventArgs : EventArgs
    {
        public BumpBarStatus Status { get; set; }
        public string MessageId { get; set; }
    }
}
