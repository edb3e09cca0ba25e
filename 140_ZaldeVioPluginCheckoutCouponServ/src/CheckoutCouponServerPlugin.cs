/*
 * Serves checkout coupons for a store: it generates, looks up, validates, redeems and cancels
 * them. Codes that the promotion tool recognises as barcodes are answered from the promotion
 * alone. Other codes are decoded by the coupon service: any-store coupons go to Multichannel, and
 * local ones are stored as CheckoutCoupons/{code} documents. Generation takes a per-day sequence
 * number from a persisted counter. Redeem and validate share one rule set built on creation date,
 * start and expiration days, redemption limit and store, and two instance locks serialize counter
 * updates and redemptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Framework.Utils;
using PromotionEngine.Core.CheckoutCoupon;

namespace ZaldeVio.Plugin.CheckoutCouponServer
{
  public class CheckoutCouponServerPlugin : CheckoutCouponServerBase
  {
    /// <summary>
    /// Serializes the load, check, increment and save of a redemption, so two concurrent calls on
    /// this instance cannot both pass the limit check with the same RedeemedQty. It is kept apart
    /// from _seqIdLock so that generation and redemption don't block each other.
    /// </summary>
    private readonly object _redeemLock = new object();
    private readonly object _seqIdLock = new object();

    [Import]
    internal IMultichannel Multichannel { get; set; }

    [Import]
    internal IPersistence Persistence { get; set; }

    [Import]
    internal ILogger Log { get; set; }

    [Import]
    internal IPromotionTool PromotionTool { get; set; }

    /// <summary>
    /// Clock and CheckoutCouponService are not imported, so they keep the constructor's defaults
    /// unless assigned through their internal setters.
    /// </summary>
    internal IClock Clock { get; set; }

    internal ICheckoutCouponService CheckoutCouponService { get; set; }

    public override IEnumerable<LogDescriptor> LogTable => Logs.Table;

    public CheckoutCouponServerPlugin()
    {
      // Log gets a no-op default so it is non-null before composition sets the imported
      // properties.
      Log = new EmptyLogger();
      Clock = new SystemClock();
      CheckoutCouponService = new CheckoutCouponService();
    }

    public override CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request)
    {
      // Validation runs before the AnyStore branch, so requests forwarded to Multichannel must
      // pass it too.
      ValidateRequest(request);

      // For any store coupons, just redirect to Multichannel
      if (request.AnyStore)
        return Multichannel.GenerateCheckoutCoupon(request);

      // Read once so that the sequence counter, the code and CreationDate all use the same day;
      // ValidateForRedeem later counts start and expiry from it. Any-store requests have already
      // returned, so GenerateCode always receives AnyStore as false here.
      DateTime today = Clock.Today;

      // Generate the next sequence id for today
      int seqId = GetNextSeqId(today);

      // Generate a new coupon code
      string couponCode = CheckoutCouponService.GenerateCode(request.StoreId, today, seqId, request.AnyStore);

      // Get the promotion name for the preferred language
      string promotionName = GetPromotionName(request.PromotionId, request.LanguageCode);

      // Create the coupon info
      var couponData = new CheckoutCouponData
      {
        CouponCode = couponCode,
        CreationDate = today,
        StoreId = request.StoreId,
        AnyStore = request.AnyStore,
        BusinessDay = request.BusinessDay,
        OrderKey = request.OrderKey,
        PosId = request.PosId,
        PromotionId = request.PromotionId,
        PromotionName = promotionName,
        ExpirationDays = request.ExpirationDays,
        StartDays = request.StartDays,
        RedemptionLimit = request.RedemptionLimit,
        RedeemedQty = 0
      };

      // Save checkout coupon
      using (IPersistenceSession session = Persistence.OpenSession())
      {
        // The key must match the one that LoadCheckoutCoupon and CancelCheckoutCoupon build from
        // the code. RedeemedQty starts at 0, and ValidateForRedeem compares it with
        // RedemptionLimit.
        session.Store(couponData, "CheckoutCoupons/{0}".Fmt(couponCode));
        session.SaveChanges();
      }

      Log.Write(Logs.CouponGenerated, couponCode);

      return couponData;
    }
    
    /// <summary>
    /// Returns the promotion's name in the best-matching language, or an empty string when the
    /// promotion has no XML or no language matches.
    /// </summary>
    private string GetPromotionName(int promotionId, string languageCode)
    {
      string promotionXml = PromotionTool.LoadPromotionById(promotionId.ToString(CultureInfo.CurrentCulture));
      if (string.IsNullOrWhiteSpace(promotionXml))
        return string.Empty;

      PromotionEngine.Core.Promotion promotion;
      using (var reader = new StringReader(promotionXml))
      {
        promotion = PromotionEngine.Core.Promotion.FromXml(reader);
      }

      string[] segments = languageCode.GetLocaleSegments();
      // Tries the longest locale first and drops one trailing segment per pass. With two segments
      // it tries both, then the first alone, then zero segments (i == 0) as a last fallback, and
      // it returns the first language whose code matches.
      for (int i = segments.Length; i >= 0; i--)
      {
        string localeToMatch = LocaleUtils.Normalize(segments.Take(i).ToArray());
        PromotionEngine.Core.Language language = promotion.Languages.FirstOrDefault(lang => LocaleUtils.LocaleComparer.Equals(lang.Code, localeToMatch));
        if (language != null)
          return language.Name;
      }
      return string.Empty;
    }

    public override CheckoutCouponData GetCheckoutCoupon(string couponCode)
    {
      // Barcode promotions are checked first, so such codes skip the version and signature
      // decoding in ExtractCouponInfo and are never loaded from storage.
      CheckoutCouponData couponData = GetCheckoutCouponDataByBarcode(couponCode);

      if (couponData != null)
        return couponData;

      // A malformed code throws InvalidCouponVersionException or InvalidCouponSignatureException
      // here, before any lookup.
      CheckoutCouponInfo couponInfo = ExtractCouponInfo(couponCode);

      // If any store, redirect to multichannel
      if (couponInfo.AnyStore)
        return Multichannel.GetCheckoutCoupon(couponCode);

      // Load the coupon
      using (IPersistenceSession session = Persistence.OpenSession())
      {
        // Throws CouponNotFoundException when no document exists for this code.
        return LoadCheckoutCoupon(couponCode, session);
      }
    }

    /// <summary>
    /// Returns null when the code is not a promotion barcode. Otherwise it returns a stub holding
    /// only the promotion id, parsed from the root element's id attribute, and CouponType.Barcode,
    /// with no dates, store or limit.
    /// </summary>
    private CheckoutCouponData GetCheckoutCouponDataByBarcode(string couponCode)
    {
      var promotionXml = PromotionTool.GetPromotionByBarcode(couponCode);
      if (promotionXml == null)
        return null;

      var root = XElement.Parse(promotionXml);

      return new CheckoutCouponData
               {
                 PromotionId = int.Parse(root.GetAttribute("id")),
                 CouponType = CouponType.Barcode
               };
    }

    public override CheckoutCouponData RedeemCheckoutCoupon(string couponCode, int storeId)
    {
      CheckoutCouponData couponData = GetCheckoutCouponDataByBarcode(couponCode);

      if (couponData != null)
      {
        // Barcode redemptions are neither persisted nor limited: every call returns the stub with
        // RedeemedQty set to 1.
        couponData.RedeemedQty = 1;
        return couponData;
      }

      CheckoutCouponInfo couponInfo = ExtractCouponInfo(couponCode);

      // If any store, redirect to multichannel
      if (couponInfo.AnyStore)
        return Multichannel.RedeemCheckoutCoupon(couponCode);

      // Load the coupon
      lock (_redeemLock)
      {
        // Load and save use one session, so the incremented count goes back to the same document.
        // A validation failure throws before the increment and before SaveChanges, so the stored
        // count stays unchanged.
        using (IPersistenceSession session = Persistence.OpenSession())
        {
          couponData = LoadCheckoutCoupon(couponCode, session);

          // Validate the coupon
          ValidateForRedeem(couponData, storeId);

          // Increment the redeemed quantity
          couponData.RedeemedQty++;

          session.SaveChanges();
        }
      }

      // Logged outside the lock; the three arguments fill the placeholders of the CouponRedeemed
      // entry.
      Log.Write(Logs.CouponRedeemed, couponData.CouponCode, couponData.RedeemedQty, couponData.RedemptionLimit);

      return couponData;
    }

    /// <summary>
    /// Applies the same checks as a redemption but does not increment or save. Unlike
    /// RedeemCheckoutCoupon, it fetches any-store coupons from Multichannel and then checks them
    /// locally.
    /// </summary>
    public override CheckoutCouponData ValidateCheckoutCoupon(string couponCode, int storeId)
    {
      CheckoutCouponData couponData = GetCheckoutCouponDataByBarcode(couponCode);

      if (couponData != null)
        return couponData;

      CheckoutCouponInfo couponInfo = ExtractCouponInfo(couponCode);

      // If any store, redirect to multichannel
      if (couponInfo.AnyStore)
      {
        couponData = Multichannel.GetCheckoutCoupon(couponCode);
      }
      else
      {
        // Load the coupon
        using (IPersistenceSession session = Persistence.OpenSession())
        {
          couponData = LoadCheckoutCoupon(couponCode, session);
        }
      }

      // Validate the coupon
      ValidateForRedeem(couponData, storeId);

      return couponData;
    }

    /// <summary>
    /// Takes one or more codes joined by '|' and handles each on its own, deleting each local code
    /// in a separate session. A decoding failure throws mid-loop, after the earlier codes have
    /// already been cancelled and saved.
    /// </summary>
    public override void CancelCheckoutCoupon(string couponCodes)
    {
      foreach (string couponCode in couponCodes.Split('|'))
      {
        CheckoutCouponInfo couponInfo = ExtractCouponInfo(couponCode);

        // If any store, redirect to multichannel
        if (couponInfo.AnyStore)
        {
          Multichannel.CancelCheckoutCoupon(couponCode);
        }
        else
        {
          using (IPersistenceSession session = Persistence.OpenSession())
          {
            session.DeleteById("CheckoutCoupons/{0}".Fmt(couponCode));

            session.SaveChanges();

            // Only local cancellations are logged here; any-store ones are left to Multichannel.
            Log.Write(Logs.CouponCancelled, couponCode);
          }
        }
      }
    }

    #region Redeem support code

    /// <summary>
    /// Checks run in the order limit, start, expiry, store, and the first failure throws. A
    /// RedemptionLimit of 0 or less disables the limit; with a limit of 3 and RedeemedQty at 3, the
    /// coupon is rejected.
    /// </summary>
    private void ValidateForRedeem(CheckoutCouponData couponData, int storeId)
    {
      // If the redemption limit has been reached, report the error
      if (couponData.RedemptionLimit > 0 && couponData.RedeemedQty >= couponData.RedemptionLimit)
        throw new CouponAlreadyRedeemedException("Coupon {0} has already been redeemed {1} time(s)".Fmt(couponData.CouponCode, couponData.RedeemedQty));

      // If the start date is not reached yet, report the error
      DateTime today = Clock.Today;
      DateTime startDate = couponData.CreationDate.AddDays(couponData.StartDays);
      if (today < startDate)
        throw new CouponNotValidYetException("Coupon {0} has a start date of {1:yyyy-MM-dd} and today is {2:yyyy-MM-dd}".Fmt(couponData.CouponCode, startDate, today));

      // If the coupon has expired, report the error
      DateTime expirationDate = startDate.AddDays(couponData.ExpirationDays);
      // Expiry counts from the start date, not from creation, and the expiration day itself still
      // passes. Example: a coupon created on day D with StartDays 2 and ExpirationDays 10 is valid
      // from D+2 through D+12.
      if (today > expirationDate)
        throw new CouponExpiredException("Coupon {0} has expired at {1:yyyy-MM-dd}".Fmt(couponData.CouponCode, expirationDate));

      // Check that the store matches the coupon
      if (!CheckoutCouponService.IsValidStoreId(couponData.StoreId, storeId))
        throw new InvalidCouponStoreIdException("Coupon store id [{0}] does not match current store {1}".Fmt(couponData.StoreId, storeId));
    }

    #endregion

    #region Generation support code

    /// <summary>
    /// Returns 1 on the first call for a day and one more on each later call that day. The yyyyMMdd
    /// key restarts the count every day.
    /// </summary>
    private int GetNextSeqId(DateTime date)
    {
      string sequenceKey = "CheckoutCouponSeqId/{0:yyyyMMdd}".Fmt(date);
      
      // Get the next sequence number
      lock (_seqIdLock)
      {
        int nextSeqId;
        // The lock spans load, create, increment and save, so calls on this instance cannot read
        // the same SeqId and hand out duplicate numbers.
        using (IPersistenceSession session = Persistence.OpenSession())
        {
          CheckoutCouponSeqId seqIdStore = session.Load<CheckoutCouponSeqId>(sequenceKey);
          if (seqIdStore == null)
          {
            // New date: create a sequence, start at zero
            seqIdStore = new CheckoutCouponSeqId { Date = date.Date, SeqId = 0 };
            // A new counter is stored at 0 and incremented below, so the first value returned is
            // 1.
            session.Store(seqIdStore, sequenceKey);
          }

          CheckoutCouponSeqId seqId = seqIdStore;
          nextSeqId = ++seqId.SeqId;

          // Save the session
          session.SaveChanges();
        }

        return nextSeqId;
      }
    }

    #endregion

    #region Coupon code support methods

    private CheckoutCouponData LoadCheckoutCoupon(string couponCode, IPersistenceSession session)
    {
      CheckoutCouponData couponData = session.Load<CheckoutCouponData>("CheckoutCoupons/{0}".Fmt(couponCode));
      if (couponData == null)
        throw new CouponNotFoundException("Coupon code {0} has not been found".Fmt(couponCode));
      return couponData;
    }

    /// <summary>
    /// Maps the coupon service's version and signature exceptions to the plugin's own, with the
    /// code in the message; any other exception passes through unchanged.
    /// </summary>
    private CheckoutCouponInfo ExtractCouponInfo(string couponCode)
    {
      try
      {
        return CheckoutCouponService.ExtractCheckoutCoupon(couponCode);
      }
      catch (CheckoutCouponInvalidVersionException)
      {
        throw new InvalidCouponVersionException("Coupon code {0} has an invalid version code".Fmt(couponCode));
      }
      catch (CheckoutCouponInvalidSignatureException)
      {
        throw new InvalidCouponSignatureException("Coupon code {0} has an invalid signature".Fmt(couponCode));
      }
    }

    #endregion

    /// <summary>
    /// Zero StartDays and zero ExpirationDays are allowed, which makes a coupon valid only on its
    /// creation day.
    /// </summary>
    private void ValidateRequest(GenerateCheckoutCouponRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      if (request.StoreId <= 0)
        throw new ArgumentException("StoreId must be greater than zero", "StoreId");

      if (request.PromotionId <= 0)
        throw new ArgumentException("PromotionId must be greater than zero", "PromotionId");

      if (string.IsNullOrWhiteSpace(request.OrderKey))
        throw new ArgumentException("OrderKey must be provided", "OrderKey");

      if (request.StartDays < 0)
        throw new ArgumentException("StartDays cannot be negative", "StartDays");

      if (request.ExpirationDays < 0)
        throw new ArgumentException("ExpirationDays cannot be negative", "ExpirationDays");
    }
  }
}
