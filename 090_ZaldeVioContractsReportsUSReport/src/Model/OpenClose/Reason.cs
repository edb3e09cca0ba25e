/*
 * Lists the reasons a point of sale can give for its open/close result as shared singleton
 * instances, each a private subclass with a fixed Id and message text. PointsOfSaleReduce turns an
 * i4 code into one of them through the explicit cast. PointsOfSale compares against UNDETERMINED
 * by reference, which works because the cast returns the stored instances rather than new ones.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose
{
    public abstract class Reason
    {
        public abstract int Id { get; }

        public abstract string Message();

        /// <summary>
        /// Looks the id up among the static fields and returns that instance, or null for an id
        /// that no field carries, such as 13.
        /// </summary>
        public static explicit operator Reason(int id) { return _reasonTypes.FirstOrDefault(x => x.Id == id); }

        /// <summary>
        /// The protected constructor and the private subclasses keep every instance inside this
        /// class, so the public fields are the whole set.
        /// </summary>
        protected Reason() { }

        /// <summary>
        /// The ids run from 0 to 12 with no gaps and must stay unique, because the cast returns
        /// only the first field whose Id matches.
        /// </summary>
        public static readonly Reason UNDETERMINED = new Undetermined();
        public static readonly Reason COMMUNICATION_ERROR = new CommunicationError();
        public static readonly Reason INVALID_DATE = new InvalidDate();
        public static readonly Reason POS_ALREADY_OPENED = new PosAlreadyOpened();
        public static readonly Reason POS_ALREADY_CLOSED = new PosAlreadyClosed();
        public static readonly Reason POS_NOT_OPENED_OR_BLOCKED = new PosNotOpenedOrBlocked();
        public static readonly Reason POS_NOT_CLOSED = new PosNotClosed();
        public static readonly Reason WORKFLOW_ERROR = new WorkFlowError();
        public static readonly Reason OPERATOR_LOGGED = new OperatorLogged();
        public static readonly Reason UNFINISHED_ORDERS = new UnfinishedOrders();
        public static readonly Reason ORDER_IN_PROGRESS = new OrderInProgress();
        public static readonly Reason OPEN_DRAWER = new OpenDrawer();
        public static readonly Reason POS_PAUSED = new PosPaused();

        /// <summary>
        /// GetFields sees only public fields, so this private field is left out. Select is
        /// deferred, so the reflection runs again on each cast. Any public field added here must
        /// hold a Reason, or the cast in the lambda throws.
        /// </summary>
        private static readonly IEnumerable<Reason> _reasonTypes = typeof(Reason).GetFields().Select(x => (Reason)x.GetValue(null));

        /// <summary>
        /// Id 0, which an i4 value of 0 in PointsOfSaleReduce maps to, and the only reason that
        /// PointsOfSale does not count as a reason to clear IsAllOpened.
        /// </summary>
        private class Undetermined : Reason
        {
            public override int Id { get { return 0; } }

            public override string Message()
            {
                return "Error undetermined";
            }
        }

        private class CommunicationError : Reason
        {
            public override int Id { get { return 1; } }

            public override string Message()
            {
                return "Communication error";
            }
        }

        private class InvalidDate : Reason
        {
            public override int Id { get { return 2; } }

            public override string Message()
            {
                return "Invalid Date";
            }
        }

        private class PosAlreadyOpened : Reason
        {
            public override int Id { get { return 3; } }

            public override string Message()
            {
                return "POS is already Opened";
            }
        }

        private class PosAlreadyClosed : Reason
        {
            public override int Id { get { return 4; } }

            public override string Message()
            {
                return "POS is already closed";
            }
        }

        private class PosNotOpenedOrBlocked : Reason
        {
            public override int Id { get { return 5; } }

            public override string Message()
            {
                return "Cannot close a POS that is not opened or Blocked";
            }
        }

        /// <summary>
        /// These ids are separate from OpenCloseError's: Reason 6 is this "not closed" case, while
        /// OpenCloseError 6 is a different error.
        /// </summary>
        private class PosNotClosed : Reason
        {
            public override int Id { get { return 6; } }

            public override string Message()
            {
                return "Cannot open a POS that is not closed";
            }
        }

        private class WorkFlowError : Reason
        {
            public override int Id { get { return 7; } }

            public override string Message()
            {
                return "Error executing workflow";
            }
        }

        private class OperatorLogged : Reason
        {
            public override int Id { get { return 8; } }

            public override string Message()
            {
                return "Operator logged";
            }
        }

        private class UnfinishedOrders : Reason
        {
            public override int Id { get { return 9; } }

            public override string Message()
            {
                return "Unfinished orders";
            }
        }

        private class OrderInProgress : Reason
        {
            public override int Id { get { return 10; } }

            public override string Message()
            {
                return "Order in progress";
            }
        }

        private class OpenDrawer : Reason
        {
            public override int Id { get { return 11; } }

            public override string Message()
            {
                return "Open drawer";
            }
        }

        private class PosPaused : Reason
        {
            public override int Id { get { return 12; } }

            public override string Message()
            {
                return "POS paused";
            }
        }
    }
}
