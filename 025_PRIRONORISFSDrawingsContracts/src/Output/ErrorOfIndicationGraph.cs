/*
 * Holds the rendered error-of-indication bitmap for one test and a scale-break flag; Dispose frees
 * the bitmap.
 */
using System;
using System.Drawing;

namespace PRIRONOR.ISFS.Drawings.Contracts.Output
{
    /// <seealso cref="System.Drawing.Bitmap"/>
    [Serializable]
    public class ErrorOfIndicationGraph : GraphBase
    {
        public ErrorOfIndicationGraph()
        {
        }

        /// <inheritdoc />
        public ErrorOfIndicationGraph(Guid testId) : base(testId)
        {
        }

        public Bitmap EoiGraph { get; set; }

        public bool ScaleBreakEnabled { get; set; }

        /// <summary>
        /// Clearing the reference makes a second Dispose call do nothing.
        /// </summary>
        public override void Dispose()
        {
            EoiGraph?.Dispose();
            EoiGraph = null;
        }
    }
}
