/*
 * Holds one protein item through its cooking lifecycle. Status moves from Blocked at creation
 * through Waiting, Placed, Started, Served or Canceled, and each real change through the Status
 * setter raises ProteinStatusChanged with "updateStatus". Derived flags such as Selectable,
 * IsPlaceable and IsPending read the private status field, so they follow changes made by either
 * the setter or SetStatusAndDoNotBroadCastChange. Fake proteins are marked by a key prefix, and
 * the DataContract members define what goes out when the object is serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    [DataContract()]
    public class Protein
    {
        /// <summary>
        /// Prepended to the key of fake proteins; IsFake looks for it anywhere in the key.
        /// </summary>
        public const string FakePrefix = "FAKE_";
        /// <summary>
        /// When true, a waiting protein is only selectable if it also has the highest cook time.
        /// </summary>
        private readonly bool _semiAutomatic;
        private ProteinStatus _status;

        public Protein()
        {
            Alerts = new List<Alert>();
            Ingredients = new List<Ingredient>();
        }

        /// <summary>
        /// New proteins begin Blocked by cook time. Fake ones get the prefixed key and a
        /// placeholder order reference.
        /// </summary>
        public Protein(string key, bool semiAutomatic, bool isFake = false)
            : this()
        {
            Status = ProteinStatus.Blocked;
            BlockStatus = ProteinBlockStatus.BlockedByCookTime;
            Key = isFake ? FakePrefix + key : key;
            _semiAutomatic = semiAutomatic;
            if (isFake)
                OrderReference = "XX-XX";
            ProteinType = string.Empty;
        }

        [DataMember] public string Key { get; set; }
        /// <summary>
        /// Set only by Start; it is private but still serialized, and SecondsElapsed is derived
        /// from it.
        /// </summary>
        [DataMember] private DateTime? StartedTime { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public int SmartRoutingCookingTime { get; set; }
        [DataMember] public int BaseCookingTime { get; set; }
        [DataMember] public int Adjustment { get; set; }
        [DataMember] public List<Alert> Alerts { get; set; }
        [IgnoreDataMember]
        public List<Ingredient> Ingredients { get; set; }
        [DataMember] public bool Selected { get; set; }
        [DataMember] public string OrderKey { get; set; }
        [DataMember] public int ProductCode { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string OrderPos { get; set; }
        [DataMember] public string PosSource { get; set; }
        [DataMember] public int Major { get; set; }

        [DataMember]
        public int Minor { get; set; }

        [DataMember] public string RecallerPos { get; set; }
        [DataMember] public PodType RecallerPodType { get; set; }
        [DataMember] public PodType RecallerRemPodType { get; set; }

        [DataMember]
        public string OrderReference { get; private set; }

        [DataMember]
        public int CookingTime
        {
            // Base time plus adjustment, e.g. 120 + (-15) = 105; SmartRoutingCookingTime is not
            // included.
            get { return BaseCookingTime + Adjustment; }
        }

        [DataMember]
        public ProteinStatus Status
        {
            get { return _status; }
            set
            {
                // Assigning the same status again raises no event, so subscribers see only real
                // transitions.
                if (_status == value) return;
                _status = value;
                ProteinStatusChanged?.Invoke(this, "updateStatus");
            }
        }

        [DataMember]
        public ProteinBlockStatus BlockStatus { get; set; }

        [DataMember]
        public string MonitorSide { get; set; }

        [DataMember]
        public bool Selectable
        {
            // Example: a semi-automatic, waiting protein whose IsHighestCookTime is false is not
            // selectable; a non-semi-automatic one is selectable whenever it is waiting.
            get { return _status == ProteinStatus.Waiting && (!_semiAutomatic || IsHighestCookTime); }
        }

        public bool IsWaiting
        {
            get { return _status == ProteinStatus.Waiting; }
        }

        public bool IsStarted
        {
            get { return _status == ProteinStatus.Started; }
        }

        public bool IsCanceled
        {
            get { return _status == ProteinStatus.Canceled; }
        }

        public bool IsServed
        {
            get { return _status == ProteinStatus.Served; }
        }

        public bool IsPlaced
        {
            get { return _status == ProteinStatus.Placed; }
        }

        public bool IsReserved
        {
            get { return _status == ProteinStatus.Reserved; }
        }

        public bool IsPlaceable
        {
            // Fryer proteins can also be placed while still Blocked; other methods must be
            // Waiting.
            get { return IsWaiting || (CookingMethod == CookingMethod.Fryer && _status == ProteinStatus.Blocked); }
        }

        public bool IsBlocked
        {
            // Reserved counts as blocked, so IsPending and IsBlocked both include it.
            get { return (_status == ProteinStatus.Blocked) || IsReserved; }
        }

        public bool IsPending
        {
            get { return IsBlocked || IsWaiting; }
        }

        public bool WasStarted
        {
            get { return IsStarted || IsServed; }
        }

        [DataMember]
        public int SecondsElapsed
        {
            // 0 until Start has run; after that it is rounded to the nearest whole second, e.g.
            // 90.6 s gives 91.
            get { return StartedTime == null ? 0 : Convert.ToInt32((DateTime.UtcNow - StartedTime.Value).TotalSeconds); }
        }

        [IgnoreDataMember]
        public bool IsFake
        {
            // A substring test, so the prefix matches anywhere in the key and Key must not be
            // null.
            get { return Key.Contains(FakePrefix); }
        }

        [DataMember]
        public bool IsHighestCookTime { get; set; }

        [DataMember]
        public int PlatenKey { get; set; }

        public CookingMethod CookingMethod { get; set; }

        [DataMember] public string ProteinType { get; set; }

        /// <summary>
        /// The nested delegate below, not System.EventHandler; it starts with a no-op handler.
        /// </summary>
        public event EventHandler ProteinStatusChanged = (a, b) => { };

        public void SetRecallerData(string recallerPos, PodType recallerPodType, PodType recallerRemPodType)
        {
            RecallerPos = recallerPos;
            RecallerPodType = recallerPodType;
            RecallerRemPodType = recallerRemPodType;
        }

        /// <summary>
        /// Only a Placed protein can start; in any other state the call does nothing.
        /// </summary>
        public void Start()
        {
            if (_status != ProteinStatus.Placed) return;
            // The time is set before Status so that handlers fired by the setter already see a
            // running SecondsElapsed.
            StartedTime = DateTime.UtcNow;
            Status = ProteinStatus.Started;
        }

        /// <summary>
        /// Ingredients with the same Code are merged by adding quantities instead of adding a
        /// second entry.
        /// </summary>
        internal void AddIngredient(Ingredient ingredient)
        {
            var existingIngredient = Ingredients.FirstOrDefault(i => i.Code == ingredient.Code);
            if (existingIngredient != null)
            {
                existingIngredient.Quantity += ingredient.Quantity;
                return;
            }
            Ingredients.Add(ingredient);
        }

        internal void AlertDone(Guid alertId)
        {
            var alert = Alerts.FirstOrDefault(a => a.Id == alertId);
            if (alert == null) return;
            // Flips Done on each call; an unknown id is ignored.
            alert.Done = !alert.Done;
        }

        /// <summary>
        /// Changes status without checking the current one, and raises the event if the status
        /// differs.
        /// </summary>
        internal void Serve()
        {
            Status = ProteinStatus.Served;
        }

        internal void Cancel()
        {
            Status = ProteinStatus.Canceled;
        }

        /// <summary>
        /// Writes the field directly, so ProteinStatusChanged is not raised. Unlike the setter, it
        /// also clears BlockStatus to NotBlocked when the new status is neither Blocked nor
        /// Reserved.
        /// </summary>
        public void SetStatusAndDoNotBroadCastChange(ProteinStatus status)
        {
            _status = status;
            if (!IsBlocked) BlockStatus = ProteinBlockStatus.NotBlocked;
        }

        public delegate void EventHandler(Protein sender, string args);

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(Name + ", ");
            sb.AppendLine();
            sb.Append(Key + ", ");
            sb.AppendLine();
            sb.Append("[" + Status + "], ");
            sb.AppendLine();
            // Null and empty segment or type both print as "-".
            sb.Append("Segment: " + (Segment == string.Empty ? "-" : Segment ?? "-") + ", ");
            sb.AppendLine();
            sb.Append("Type: " + (ProteinType == string.Empty ? "-" : ProteinType ?? "-") + ", ");
            sb.AppendLine();
            sb.Append("CookTime: " + CookingTime + ", ");
            sb.AppendLine();
            sb.Append("SmartRoutingCookTime: " + CookingTime);
            return sb.ToString();
        }

        public void AlertAcknowledge(Guid alertId, bool acked)
        {
            // Sets the acknowledged flag explicitly instead of toggling it; unknown ids are
            // ignored.
            var alert = Alerts.FirstOrDefault(a => a.Id == alertId);
            if (alert == null) return;
            alert.Acked = acked;
        }
    }
}
