namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// Platter Shapes
    /// </summary>
    public enum PlatterShape
    {
        /// <summary>
        /// Enum for the platter shape Square
        /// </summary>
        Square = 0,
        /// <summary>
        /// Enum for the platter shape Long
        /// </summary>
        Long = 1,
        /// <summary>
        /// Enum for the platter shape round.
        /// </summary>
        Round = 2,
        /// <summary>
        /// Enum for the platter shape Triangle
        /// </summary>
        Triangle = 3,
        /// <summary>
        /// Enum for the platter shape Rectangle
        /// </summary>
        Rectangle = 4,
        /// <summary>
        /// Enum for the platter shape Custom
        /// </summary>
        Custom = 5,
        /// <summary>
        /// Enum for the platter shape Oval
        /// </summary>
        Oval = 6,
        /// <summary>
        /// Enum for a free-form platter shape
        /// </summary>
        Free = 7,
    }
}
