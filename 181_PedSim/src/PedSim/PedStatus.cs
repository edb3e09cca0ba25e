using System;

namespace PedSim
{
    /// <summary>
    /// This is the class that tracks the knowledge the POS Conductor has of
    /// the state of the device, such as if the device has been prepared to
    /// accept commands, if it is open, or otherwise.
    /// </summary>
    public class PedStatus
    {
        #region Class Propertys

        // Properties
        /// <summary>
        /// Gets and sets whether device is open.
        /// </summary>
        public bool SessionOpen
        {
            get { return sessionOpen; }
            set { sessionOpen = value; }
        }

        /// <summary>
        /// Gets and sets whether MANUAL or REQUIRED approval is needed
        /// </summary>
        public bool ApprovalMode
        {
            get { return approvalMode; }
            set { approvalMode = value; }
        }

        /// <summary>
        /// Gets and sets whether card has been swiped.
        /// </summary>
        public bool CardSwiped
        {
            get { return cardSwiped; }
            set { cardSwiped = value; }
        }

        /// <summary>
        /// Gets and sets whether device is busy.
        /// </summary>
        public bool DeviceBusy
        {
            get { return deviceBusy; }
            set { deviceBusy = value; }
        }

        /// <summary>
        /// Gets and sets whether the transaction is a partial payment.
        /// </summary>
        public bool PartialPayment
        {
            get { return partialPayment; }
            set { partialPayment = value; }
        }

        /// <summary>
        /// Gets and sets whether duplicate swipe requested
        /// </summary>
        public bool DuplicateSwipe
        {
            get { return duplicateSwipe; }
            set { duplicateSwipe = value; }
        }

        /// <summary>
        /// Gets and sets whether paying with an Arch Card
        /// </summary>
        public bool PayWithArchCard
        {
            get { return payWithArchCard; }
            set { payWithArchCard = value; }
        }
        /// <summary>
        /// Gets and sets the card to be paid with
        /// </summary>
        public CreditCard ActiveCard
        {
            get { return activeCard; }
            set { activeCard = value; }
        }

        /// <summary>
        /// Checks or sets 'UpdateAvailable'.
        /// </summary>
        public bool UpdateAvailable
        {
            get { return updateAvailable; }
            set { updateAvailable = value; }
        }

        /// <summary>
        /// Checks or sets 'UpdateStatus'.
        /// </summary>
        public int UpdateStatus
        {
            get { return updateStatus; }
            set { updateStatus = value; }
        }

        /// <summary>
        /// Checks or sets 'UserCancel' flag.
        /// </summary>
        public bool UserCancel
        {
            get { return userCancel; }
            set { userCancel = value; }
        }

        #endregion Class Propertys

        #region Local Variables

        // Members
        private bool sessionOpen;
        private bool approvalMode;
        private bool cardSwiped;
        private bool deviceBusy;
        private bool partialPayment;
        private bool duplicateSwipe;
        private CreditCard activeCard;
        private bool payWithArchCard;
        private bool updateAvailable;
        private int updateStatus;
        private bool userCancel;
 
        #endregion Local Variables

        #region Constructors

        /// <summary>
        /// Basic constructor
        /// </summary>
        public PedStatus()
        {
            // Starting state: no session, approval mode on, and a fixed default card already
            // active. Code that reads ActiveCard never sees null unless a caller sets it.
            SessionOpen = false;
            // true is the default here. Which of MANUAL or REQUIRED it stands for is not decided
            // in this class.
            ApprovalMode = true;
            CardSwiped = false;
            DeviceBusy = false;
            PartialPayment = false;
            DuplicateSwipe = false;
            PayWithArchCard = false;
            CreditCard cc = new CreditCard();
            // Fixed default card values used when no other card has been set.
            cc.Number = "1234123412341234";
            cc.Type = "VISA";
            cc.MonthExpire = 06;
            cc.YearExpire = 2018;
            ActiveCard = cc;
            UpdateAvailable = false;
            // 0 is the starting value. This class gives UpdateStatus no other meaning.
            UpdateStatus = 0;
            UserCancel = false;
        }

        #endregion Constructors
    }
}
