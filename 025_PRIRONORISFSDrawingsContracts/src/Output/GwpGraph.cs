using System;
using System.Drawing;

namespace PRIRONOR.ISFS.Drawings.Contracts.Output
{
    /// <summary>
    /// GWP Graph
    /// </summary>
    [Serializable]
    public class GwpGraph : GraphBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GwpGraph" /> class.
        /// </summary>
        public GwpGraph()
        {
            // The graph starts empty, so Dispose works even when no bitmap was ever rendered.
            Graph = null;
        }

        public GwpGraph(Guid testId) : base(testId)
        {
            Graph = null;
        }

        /// <summary>
        /// Graph
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap Graph { get; set; }

        /// <summary>
        /// Disposes the bitmap and clears the reference, so a second call does nothing.
        /// </summary>
        public override void Dispose()
        {
            Graph?.Dispose();
            Graph = null;
        }
    }
}
