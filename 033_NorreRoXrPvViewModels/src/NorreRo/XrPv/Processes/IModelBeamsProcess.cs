namespace NorreRo.XrPv.Processes
{
    /// <summary>
    /// The number of X-ray beams a system model has, which the pre-test screen proposes.
    /// </summary>
    public interface IModelBeamsProcess
    {
        int? GetNumberOfBeams(string modelName);
    }
}
