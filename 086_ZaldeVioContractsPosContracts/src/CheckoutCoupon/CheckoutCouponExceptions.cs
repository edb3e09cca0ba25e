using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.CheckoutCoupon
{
    /// <summary>
    /// Base checkout coupons exception
    /// </summary>
    [Serializable]
    public abstract class CheckoutCouponException : Exception
    {
        #region Constructors

        /// <summary>
        /// Constructor of Checkout coupon base exception
        /// </summary>
        protected CheckoutCouponException()
        {
        }

        /// <summary>
        /// Constructor of checkout coupon base exception
        /// </summary>
        /// <param name="message">Message</param>
        protected CheckoutCouponException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Checkout coupon base exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        protected CheckoutCouponException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Checkout coupon base exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CheckoutCouponException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon has already been redeemed
    /// </summary>
    [Serializable]
    public class CouponAlreadyRedeemedException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Coupon already redeemed exception
        /// </summary>
        public CouponAlreadyRedeemedException()
        {
        }

        /// <summary>
        /// Constructor of coupon already redeemed exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponAlreadyRedeemedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Coupon already redeemed exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponAlreadyRedeemedException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Already Redeemed exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponAlreadyRedeemedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon has expired
    /// </summary>
    [Serializable]
    public class CouponExpiredException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Coupon expired exception
        /// </summary>
        public CouponExpiredException()
        {
        }

        /// <summary>
        /// Constructor of coupon expired exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponExpiredException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Coupon expired exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponExpiredException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Expired exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponExpiredException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon is not yet cancelled
    /// </summary>
    [Serializable]
    public class CouponNotCancelledException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Not cancelled coupon exception
        /// </summary>
        public CouponNotCancelledException()
        {
        }

        /// <summary>
        /// Constructor of not cancelled coupon exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponNotCancelledException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of not cancelled coupon exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponNotCancelledException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Not Cancelled exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponNotCancelledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon is not found because it wasn't published before
    /// </summary>
    [Serializable]
    public class CouponNotFoundException : InvalidCouponCodeException
    {
        #region Constructors
        /// <summary>
        /// Constructor of coupon not found exception
        /// </summary>
        public CouponNotFoundException()
        {
        }

        /// <summary>
        /// Constructor of coupon not found exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of coupon not found exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Not Found exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon was not generated by backoffice
    /// </summary>
    [Serializable]
    public class CouponNotGeneratedException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of coupon not generated exception
        /// </summary>
        public CouponNotGeneratedException()
        {
        }

        /// <summary>
        /// Constructor of coupon not generated exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponNotGeneratedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of coupon not generated exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponNotGeneratedException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Not Generated exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponNotGeneratedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon has not been redeemed
    /// </summary>
    [Serializable]
    public class CouponNotRedeemedException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of not redeemed coupon exception
        /// </summary>
        public CouponNotRedeemedException()
        {
        }

        /// <summary>
        /// Constructor of not redeemed coupon exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponNotRedeemedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of not redeemed coupon exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponNotRedeemedException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Not Redeemed Exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponNotRedeemedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon is not valid yet
    /// </summary>
    [Serializable]
    public class CouponNotValidYetException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Coupon not valid yet exception
        /// </summary>
        public CouponNotValidYetException()
        {
        }

        /// <summary>
        /// Constructor of coupon not valid yet exception
        /// </summary>
        /// <param name="message">Message</param>
        public CouponNotValidYetException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of coupon not valid yet exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public CouponNotValidYetException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Coupon Not Valid Yet exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CouponNotValidYetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Base invalid code exceptions
    /// </summary>
    [Serializable]
    public abstract class InvalidCouponCodeException : CheckoutCouponException
    {
        #region Constructors

        /// <summary>
        /// Constructor of invalid coupon code base exception
        /// </summary>
        protected InvalidCouponCodeException()
        {
        }

        /// <summary>
        /// Constructor of invalid coupon code base exception
        /// </summary>
        /// <param name="message">Message</param>
        protected InvalidCouponCodeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of invalid coupon code base exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        protected InvalidCouponCodeException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Invalid Coupon Code exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected InvalidCouponCodeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon has invalid signature
    /// </summary>
    [Serializable]
    public class InvalidCouponSignatureException : InvalidCouponCodeException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Invalid coupon signature exception
        /// </summary>
        public InvalidCouponSignatureException()
        {
        }

        /// <summary>
        /// Constructor of invalid coupon signature exception
        /// </summary>
        /// <param name="message">Message</param>
        public InvalidCouponSignatureException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of invalid coupon signature exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public InvalidCouponSignatureException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Invalid Coupon Signature exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected InvalidCouponSignatureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon has different store Id
    /// </summary>
    [Serializable]
    public class InvalidCouponStoreIdException : CheckoutCouponException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Invalid coupon store Id exception
        /// </summary>
        public InvalidCouponStoreIdException()
        {
        }

        /// <summary>
        /// Constructor of invalid coupon store Id code exception
        /// </summary>
        /// <param name="message">Message</param>
        public InvalidCouponStoreIdException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of invalid coupon store Id code exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public InvalidCouponStoreIdException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Invalid Coupon Store Id exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected InvalidCouponStoreIdException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception that is thrown when coupon has invalid version
    /// </summary>
    [Serializable]
    public class InvalidCouponVersionException : InvalidCouponCodeException
    {
        #region Constructors
        /// <summary>
        /// Constructor of Invalid coupon Version exception
        /// </summary>
        public InvalidCouponVersionException()
        {
        }

        /// <summary>
        /// Constructor of invalid coupon version code exception
        /// </summary>
        /// <param name="message">Message</param>
        public InvalidCouponVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of invalid coupon version code exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public InvalidCouponVersionException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor of Invalid Coupon Version exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected InvalidCouponVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
