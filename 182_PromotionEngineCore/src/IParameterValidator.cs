namespace PromotionEngine.Core
{
    /// <summary>
    /// Interface for parameters that need to perform automation validation. 
    /// </summary>
    internal interface IParameterValidator
    {
        /// <summary>
        /// Validates the specified template parameter.
        /// </summary>
        void ValidateParameter(Parameter templateParam, string val);

        /// <summary>
        /// Validates the val returns false if invalid
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns>
        /// A value indicating if the value is valid or not.
        /// </returns>
        bool ValidateValue(string val);
    }
}
