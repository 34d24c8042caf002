namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// Enumeration class containing position of Label on weighing platter.
    /// </summary>
    [System.Flags]
    public enum FrontOfLoadReceptor
    {
        /// <summary>
        /// Left.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Top.
        /// </summary>
        Top = 2,
        /// <summary>
        /// Right.
        /// </summary>
        Right = 4,
        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom = 8,
        /// <summary>
        /// Back.
        /// </summary>
        Back = 16,
        /// <summary>
        /// Front.
        /// </summary>
        Front = 32,
        /// <summary>
        /// Away from the technician.
        /// </summary>
        Away = 64,
    }
}
