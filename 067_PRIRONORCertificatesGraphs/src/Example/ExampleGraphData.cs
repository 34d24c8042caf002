namespace PRIRONOR.Certificates.Graphs.Example
{
    /// <summary>
    /// Used for passing the data to generate the graph
    /// </summary>
    internal struct ExampleGraphData
    {
        /// <summary>
        /// Used directly as the center circle's scale factor, so 1 leaves it unchanged.
        /// </summary>
        public double Intensity { get; set; }
        public string Unit { get; set; }
    }
}
