namespace Alridex.Messages.ORB {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A held order as the customer monitor shows it: its amounts as received (no number
    /// formatting) and its item lines.
    /// </summary>
    [Serializable]
    public class AlridexMessage {

        public string TotalAmount {
            get; set;
        }

        public string TotalTax {
            get; set;
        }

        public string Total {
            get; set;
        }

        public List<AlridexMessageItem> Items {
            get; set;
        }
    }

    /// <summary>
    /// One line of a held order. Grill lines are modifiers (ADD, NO, SUB, ...) of the line above.
    /// </summary>
    [Serializable]
    public class AlridexMessageItem {

        public string Qty {
            get; set;
        }

        public string Name {
            get; set;
        }

        public string Level {
            get; set;
        }

        public bool IsGrill {
            get; set;
        }

        public string GrillType {
            get; set;
        }
    }
}
