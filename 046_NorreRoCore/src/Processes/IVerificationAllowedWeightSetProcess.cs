namespace NorreRo.Core.Processes
{
    /// <summary>
    /// The weight sets allowed for verification; CoreRegistry registers it. Its implementation
    /// holds no members yet, so neither does the interface.
    /// </summary>
    public interface IVerificationAllowedWeightSetProcess
    {
    }
}
