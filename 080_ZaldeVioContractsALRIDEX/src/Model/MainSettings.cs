/*
 * Holds main settings read from the attributes of one XML element. Parse overwrites every property
 * from that element. The Equals and GetHashCode overrides compare two instances by value over all
 * nine properties, so a freshly parsed copy can be checked against an earlier one.
 */
using Newtonsoft.Json;
using ZaldeVio.Framework;
using System;
using System.Xml.Linq;
using ZaldeVio.Contracts.ALRIDEX.Extensions;


namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    public class MainSettings
    {
        /// <summary>
        /// Attribute names read by Parse, one tag per property.
        /// </summary>
        private static readonly XName ZoomFactorTag = "zoomFactor";
        private static readonly XName RecallModeTag = "recallMode";
        private static readonly XName HeldScrollModeTag = "heldScrollMode";
        private static readonly XName RunnerAvailableTag = "runnerAvailable";
        private static readonly XName BunAvailableTag = "bunAvailable";
        private static readonly XName DualBumpEnabledTag = "dualBumpEnabled";
        private static readonly XName InitiatorTag = "initiator";
        private static readonly XName IsOnlineTag = "isOnline";
        private static readonly XName MirrorTag = "mirror";

        /// <summary>
        /// The online and mirror attributes are compared as literal text rather than through
        /// ToAlridexBoolean. The OFF constants serve only as the default argument passed to
        /// GetAttribute.
        /// </summary>
        private const string IsOnlineOn = "ON";
        private const string IsOnlineOff = "OFF";
        private const string MirrorModeOn = "ON";
        private const string MirrorModeOff = "OFF";

        /// <summary>
        /// Newtonsoft.Json skips this property when serializing, yet it is still part of Equals and
        /// GetHashCode. Two instances can therefore serialize to the same JSON and still be
        /// unequal.
        /// </summary>
        [JsonIgnore] public Byte ZoomFactor { get; set; }
        public Boolean RecallMode { get; set; }
        public Boolean HeldScrollMode { get; set; }
        public Boolean RunnerAvailable { get; set; }
        public Boolean BunAvailable { get; set; }
        public Boolean DualBumpEnabled { get; set; }
        public Boolean Initiator { get; set; }
        public Boolean IsOnline { get; set; }
        public Boolean IsOnMirrorMode { get; set; }

        /// <summary>
        /// Every property is assigned here, so no value set before the call survives a successful
        /// Parse.
        /// </summary>
        public void Parse(XElement xml)
        {
            ZoomFactor = xml.GetAttribute(ZoomFactorTag, (Byte)0);
            RecallMode = xml.GetAttribute(RecallModeTag, "").ToAlridexBoolean();
            HeldScrollMode = xml.GetAttribute(HeldScrollModeTag, "").ToAlridexBoolean();
            RunnerAvailable = xml.GetAttribute(RunnerAvailableTag, "").ToAlridexBoolean();
            BunAvailable = xml.GetAttribute(BunAvailableTag, "").ToAlridexBoolean();
            DualBumpEnabled = xml.GetAttribute(DualBumpEnabledTag, "").ToAlridexBoolean();
            Initiator = xml.GetAttribute(InitiatorTag, "").ToAlridexBoolean();
            // String == is an ordinal, case-sensitive match, so only exactly ON gives true. Text
            // such as on, On or any other value gives false.
            IsOnline = xml.GetAttribute(IsOnlineTag, IsOnlineOff) == IsOnlineOn;
            IsOnMirrorMode = xml.GetAttribute(MirrorTag, MirrorModeOff) == MirrorModeOn;

        }

        /// <summary>
        /// Compares all nine properties, including the JSON-ignored ZoomFactor.
        /// </summary>
        protected bool Equals(MainSettings other)
        {
            return ZoomFactor == other.ZoomFactor && RecallMode.Equals(other.RecallMode) &&
                   HeldScrollMode.Equals(other.HeldScrollMode) && RunnerAvailable.Equals(other.RunnerAvailable) &&
                   BunAvailable.Equals(other.BunAvailable) && DualBumpEnabled.Equals(other.DualBumpEnabled) &&
                   Initiator.Equals(other.Initiator) && IsOnline.Equals(other.IsOnline) &&
                   IsOnMirrorMode.Equals(other.IsOnMirrorMode);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived type never equals a plain
            // MainSettings, which keeps Equals symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MainSettings)obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                var hashCode = ZoomFactor.GetHashCode();
                // Each step multiplies the running hash by 397 and XORs in the next field. Boolean
                // hashes are 1 or 0, so ZoomFactor 2 with RecallMode true gives (2*397)^1 = 795
                // before the later fields are mixed in.
                hashCode = (hashCode * 397) ^ RecallMode.GetHashCode();
                hashCode = (hashCode * 397) ^ HeldScrollMode.GetHashCode();
                hashCode = (hashCode * 397) ^ RunnerAvailable.GetHashCode();
                hashCode = (hashCode * 397) ^ BunAvailable.GetHashCode();
                hashCode = (hashCode * 397) ^ DualBumpEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ Initiator.GetHashCode();
                hashCode = (hashCode * 397) ^ IsOnline.GetHashCode();
                hashCode = (hashCode * 397) ^ IsOnMirrorMode.GetHashCode();
                return hashCode;
            }
        }
    }
}
