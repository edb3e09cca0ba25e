using System;

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>
    /// Data handed to a service does not pass its checks (162 PromotionTool's promotion XML).
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
