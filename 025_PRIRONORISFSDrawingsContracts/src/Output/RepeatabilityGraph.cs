using System;
using System.Drawing;

namespace PRIRONOR.ISFS.Drawings.Contracts.Output
{
    /// <summary>
    /// Repeatability graph
    /// </summary>
    [Serializable]
    public class RepeatabilityGraph : GraphBase
    {


        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatabilityGraph"/> class.
        /// </summary>
        public RepeatabilityGraph()
        {
        }

        /// <inheritdoc />
        public RepeatabilityGraph(Guid testId) : base(testId)
        {
        }

        /// <summary>
        /// The graph
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap Graph { get; set; }

        /// <summary>
        /// Graph with tolerance band included
        /// </summary>
        /// <value>
        /// Image'data of the graph
        /// </value>
        public Bitmap GraphWithTolerance { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            // Plain and tolerance-band bitmaps are freed on their own. Clearing the references
            // makes a repeated Dispose call do nothing.
            Graph?.Dispose();
            Graph = null;

            GraphWithTolerance?.Dispose();
            GraphWithTolerance = null;
        }
    }
}
