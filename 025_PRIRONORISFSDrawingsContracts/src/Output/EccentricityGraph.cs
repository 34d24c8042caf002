using System;
using System.Drawing;

namespace PRIRONOR.ISFS.Drawings.Contracts.Output
{
    /// <summary>
    /// Eccentricity graph
    /// </summary>
    /// <seealso cref="System.Drawing.Bitmap"/>
    [Serializable]
    public class EccentricityGraph : GraphBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EccentricityGraph"/> class.
        /// </summary>
        public EccentricityGraph()
        {
        }

        /// <inheritdoc />
        public EccentricityGraph(Guid testId) : base(testId)
        {
        }

        /// <summary>
        /// Graph with target load at center
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap AsFoundGraph { get; set; }

        /// <summary>
        /// Graph with target load at center and tolerance band
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap AsFoundGraphWithTolerance { get; set; }

        /// <summary>
        /// Graph with target load off-center (not at center)
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap AsLeftGraph { get; set; }

        /// <summary>
        /// Graph with target load off-center (not at center) and tolerance band
        /// </summary>
        /// <value>
        /// Image data of the actual graph
        /// </value>
        public Bitmap AsLeftGraphWithTolerance { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            // Each bitmap is disposed and its property set to null, so calling Dispose again does
            // nothing and no disposed bitmap stays reachable through the graph.
            AsFoundGraph?.Dispose();
            AsFoundGraph = null;

            AsFoundGraphWithTolerance?.Dispose();
            AsFoundGraphWithTolerance = null;

            AsLeftGraph?.Dispose();
            AsLeftGraph = null;

            AsLeftGraphWithTolerance?.Dispose();
            AsLeftGraphWithTolerance = null;
        }
    }
}
