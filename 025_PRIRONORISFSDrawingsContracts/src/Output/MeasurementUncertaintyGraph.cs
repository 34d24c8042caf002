using System;
using System.Drawing;

namespace PRIRONOR.ISFS.Drawings.Contracts.Output
{
    /// <summary>
    /// MU graph
    /// </summary>
    /// <seealso cref="System.Drawing.Bitmap"/>
    [Serializable]
    public class MeasurementUncertaintyGraph : GraphBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementUncertaintyGraph"/> class.
        /// </summary>
        public MeasurementUncertaintyGraph()
        {
        }

        /// <inheritdoc />
        public MeasurementUncertaintyGraph(Guid testId) : base(testId)
        {
        }

        /// <summary>
        /// The measurement uncertainty graph for absolute measurements
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap UncertaintyGraphAbsolute { get; set; }

        /// <summary>
        /// The relative measurement uncertainty graph for relative measurements
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap UncertaintyGraphRelative { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            // Both bitmaps are freed on their own. A null absolute graph does not stop the
            // relative one from being freed, and clearing the references makes repeated calls
            // harmless.
            UncertaintyGraphAbsolute?.Dispose();
            UncertaintyGraphAbsolute = null;

            UncertaintyGraphRelative?.Dispose();
            UncertaintyGraphRelative = null;
        }
    }
}
