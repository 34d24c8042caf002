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
    }
}
