/*
 * Models open/close-day failures as a small set of error kinds keyed by numeric id, each a private
 * subclass that adds its own reason to a shared message. The public static instances serve as
 * prototypes for lookup. Create finds the instance whose Id matches and builds a fresh object of
 * that type bound to a given status. Message can then say whether opening or closing failed and
 * whether it was forced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose
{
    public abstract class OpenCloseError
    {
        /// <summary>
        /// The default status that the public static instances below are made with; Create gives
        /// each error its own status, which Message() reads.
        /// </summary>
        private static OpeningCloseStatusItem _OpeningCloseStatus;

        private readonly OpeningCloseStatusItem _instanceStatus;

        public abstract int Id { get; }

        protected OpenCloseError(OpeningCloseStatusItem openingCloseStatus)
        {
            _instanceStatus = openingCloseStatus;
        }

        /// <summary>
        /// Returns a new instance, holding the status, of the type whose Id matches. Any id not
        /// listed gives a new Unknow.
        /// </summary>
        public static OpenCloseError Create(int id, OpeningCloseStatusItem openingCloseStatus)
        {
            var match = _openCloseErrorTypes.FirstOrDefault(x => x.Id == id);
            // Activator needs each subclass to keep a public constructor that takes an
            // OpeningCloseStatusItem. The struct is boxed into the argument array, so the new
            // error holds its own copy of the status.
            return match != null ? (OpenCloseError)Activator.CreateInstance(match.GetType(), openingCloseStatus) : new Unknow(openingCloseStatus);
        }

        public virtual string Message()
        {
            // Builds the text from the instance's status. IsOpenDay picks "open" or "close", and
            // IsForced adds " (forced)".
            return "Failed to " + (_instanceStatus.IsOpenDay ? "open" : "close") + (_instanceStatus.IsForced ? " (forced)" : "") + " a day";
        }

        /// <summary>
        /// Lets an error be used wherever its numeric code is expected, for example when comparing
        /// it with 21.
        /// </summary>
        public static implicit operator int(OpenCloseError openClose) { return openClose.Id; }

        /// <summary>
        /// At initialization _OpeningCloseStatus holds the struct default, in which IsOpenDay and
        /// IsForced are false, so these instances' own Message reads "Failed to close a day".
        /// Create is the way to get an error bound to a real status.
        /// </summary>
        public static OpenCloseError ERROR_MSG = new ErrorMsg(_OpeningCloseStatus);
        public static OpenCloseError CANNOT_CLOSE_OPEN_ORDERS = new CannotCloseOpenOrders(_OpeningCloseStatus);
        public static OpenCloseError NO_OFF_LINE_SYNC = new NoOfflineSync(_OpeningCloseStatus);
        public static OpenCloseError UNKNOW = new Unknow(_OpeningCloseStatus);

        /// <summary>
        /// GetFields returns the public fields, which here are the four static instances. The
        /// Select is deferred, so the reflection runs again on each Create. Any public field added
        /// to this class must hold an OpenCloseError, or the cast throws.
        /// </summary>
        private static readonly IEnumerable<OpenCloseError> _openCloseErrorTypes = typeof(OpenCloseError).GetFields().Select(x => (OpenCloseError)x.GetValue(null));

        private class ErrorMsg : OpenCloseError
        {
            public override int Id { get { return 6; } }

            public override string Message()
            {
                return base.Message() + ".";
            }

            public ErrorMsg(OpeningCloseStatusItem openingCloseStatus) : base(openingCloseStatus) { }
        }

        private class CannotCloseOpenOrders : OpenCloseError
        {
            public override int Id { get { return 21; } }

            public override string Message()
            {
                // With IsOpenDay true and IsForced false, id 21 gives "Failed to open a day
                // because there are", then a line break, then "open orders.".
                return base.Message() + " because there are\nopen orders.";
            }

            public CannotCloseOpenOrders(OpeningCloseStatusItem openingCloseStatus) : base(openingCloseStatus) { }
        }

        private class NoOfflineSync : OpenCloseError
        {
            public override int Id { get { return 23; } }

            public override string Message()
            {
                return base.Message() + " because there are\nno offline sync.";
            }

            public NoOfflineSync(OpeningCloseStatusItem openingCloseStatus) : base(openingCloseStatus) { }
        }

        private class Unknow : OpenCloseError
        {
            public override int Id { get { return 0; } }

            public override string Message()
            {
                return base.Message() + " \nCommunication error.";
            }

            public Unknow(OpeningCloseStatusItem openingCloseStatus) : base(openingCloseStatus) { }
        }
    }
}
