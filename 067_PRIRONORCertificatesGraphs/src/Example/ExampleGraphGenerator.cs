using System.Drawing;

namespace PRIRONOR.Certificates.Graphs.Example
{
    /// <summary>
    /// Initialized with a template, used for generating the finished graph for the example
    /// </summary>
    internal class ExampleGraphGenerator : IGraphGenerator<ExampleGraphData, Bitmap>
    {
        private readonly IExampleGraphTemplate _template;

        public ExampleGraphGenerator(IExampleGraphTemplate passedForTesting = null)
        {
            // With no template given, each generator loads and binds its own template from the
            // embedded resource.
            _template = passedForTesting ?? new ExampleGraphTemplate();
        }

        /// <summary>
        /// Transform the given data into a graph, prepared for distribution to the client
        /// </summary>
        /// <param name="data">The data needed to prepare the graph/giving the current test results</param>
        /// <param name="size">The size of the generated bitmap</param>
        /// <returns>A big endian color bitmap (unmanaged memory) prepared for use</returns>
        public Bitmap GenerateGraph(ExampleGraphData data, Size size)
        {
           
            // The circle's size is set anew on each call, so repeated calls on one generator do
            // not compound it.
            _template.SetSomeNumber(data.Intensity);
            string text = $"{data.Intensity}{data.Unit}";
            _template.SetSomeText(text);
           
            // The caller owns the returned bitmap and must dispose it.
            return _template.DrawToBitmap(size);
        }
    }
}
