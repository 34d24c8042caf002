/*
 * Contract for turning input data into a graph at a requested size, as ExampleGraphGenerator does
 * to produce a Bitmap.
 */
using System.Drawing;

namespace PRIRONOR.Certificates.Graphs
{
    /// <summary>
    /// The in/out variance lets a generator stand in where a more derived data type or a less
    /// derived graph type is expected.
    /// </summary>
    public interface IGraphGenerator<in TGraphData, out TGraph>
    {
        TGraph GenerateGraph(TGraphData data, Size size);
    }
}
