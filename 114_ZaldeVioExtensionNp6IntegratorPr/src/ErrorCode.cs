using System;

namespace ZaldeVio.Extension.Np6Integrator.ProductionPrioritization
{
    /// <summary>
    /// Integer result codes returned by registered command handlers; 0 means success and every
    /// other value names one failure kind.
    /// </summary>
    public class ErrorCode
    {
        /// <summary>
        /// Values run contiguously from 0x0 to 0x18, so a new code should take the next free value
        /// rather than reuse one.
        /// </summary>
        public const Int32 NoError                     = 0x0;  /* 0 - no error */
        public const Int32 CommandNotExecuted          = 0x1;	/* 1 - command unrecognized, rejected or aborted by peer */
        public const Int32 ServerNotFound              = 0x2;	/* 2 - remote station not found */
        public const Int32 EmptyPayload                = 0x3;	/* 3 - packet contains no data part */
        public const Int32 AccessDenied                = 0x4;	/* 4 - packet rejected by remote station */
        public const Int32 InvalidTagId                = 0x5;	/* 5 - invalid tag_id in packet */
        public const Int32 GenericError                = 0x6;	/* 6 - remote station side error */
        public const Int32 ServerTimeout               = 0x7;	/* 7 - service not available/timeout */
        public const Int32 PromotionEngineError        = 0x8;   /* 8 - promotions engine not available */
        public const Int32 OffersReportError           = 0x9;   /* 9 - offers report not available */
        public const Int32 InvalidSessionId            = 0xA;  /* 10 - Session ID is not a valid GUID. */
        public const Int32 StoreSaleError              = 0xB;   /* 11 - Store Sale Error */
        public const Int32 DataTypeNotFound            = 0xC;	/* 12 - Data Type is not found */
        /// <summary>
        /// Codes 13 to 19 carry no trailing description; their meaning rests on the constant name
        /// alone.
        /// </summary>
        public const Int32 OffersAlreadyRedeemed       = 0xD;
        public const Int32 OffersInvalidPeriod         = 0xE;
        public const Int32 OffersSignatureMismatch     = 0xF;
        public const Int32 OffersExpired               = 0x10;
        public const Int32 InvalidBusinessDate         = 0x11;
        public const Int32 InvalidPayload              = 0x12;
        public const Int32 InvalidParam                = 0x13;
        /// <summary>
        /// Returned as 20 when a command name has no handler.
        /// </summary>
        public const Int32 UnkownCommand               = 0x14; /* 20 - command is not known in new arch */
        public const Int32 InvalidLoyaltyCard          = 0x15; /* 21 - not a valid loayalty card */
        public const Int32 InactiveLoyaltyCard         = 0x16; /* 22 - not a active loayalty card */
        public const Int32 InvalidReward               = 0x17; /* 23 - Invalid reward id. */
        public const Int32 MobileOrderAlreadyRecalled  = 0x18; /* 24 - Mobile order already recalled. */
    }
}
