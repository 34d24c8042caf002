namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// Converts between typographic points and screen pixels at 96 pixels per inch.
    /// </summary>
    public static class GraphicUnitsConverter
    {
        /// <summary>
        /// One point is 1/72 inch, so 72 points are 96 pixels.
        /// </summary>
        public static float PointsToPixels(float points) => points * 96f / 72f;
    }
}
