namespace SYROTO.NewPOS.Entities
{
    /// <summary>
    /// Specifies the types of containers that can be assembled on the grill
    /// </summary>
    public enum GrillContainerType
    {
        /// <summary>
        /// Wrap (sandwich wrap)
        /// </summary>
        Wrap, 

        /// <summary>
        /// Sandwich (bread: Plainsteak, Roll, Croissant, Bagel)
        /// </summary>
        Sandwich, 

        /// <summary>
        /// Salad Bowl
        /// </summary>
        Salad, 

        /// <summary>
        /// Drink
        /// </summary>
        Drink, 

        /// <summary>
        /// Fries
        /// </summary>
        Fries,
        
        /// <summary>
        /// no container on grill
        /// </summary>
        None
    }
}
