using System;

namespace ZaldeVio.Contracts.Scanner.Models
{
    public class ScannerStatusChangedEventArgs : EventArgs
    {
        public ScannerStatus Status { get; set; }
    }
}
