using NGraphics;
using System.Collections.Generic;
// ReSharper disable InconsistentNaming

namespace PRIRONOR.Certificates.Graphs.Example
{
    /// <summary>
    /// The elements in the svg used for binding
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class ExampleSvgElements
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public Element CenterCircle { get; set; }
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public IList<Text> ExampleText { get; set; }
    }
}
