namespace NorreRo.XrPv.Processes.Implementations
{
    /// <summary>
    /// Reads the number of beams of a model from LookupFiles.ModelBeams.
    /// </summary>
    internal class ModelBeamsProcess : IModelBeamsProcess
    {
        public int? GetNumberOfBeams(string modelName)
        {
            return LookupFiles.ModelBeams.GetNumberOfBeams(modelName);
        }
    }
}
