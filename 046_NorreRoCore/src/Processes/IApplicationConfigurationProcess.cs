/*
 * Exposes the ArmService and UtilitiesService URI strings.
 */
namespace NorreRo.Core.Processes
{
    public interface IApplicationConfigurationProcess
    {
        string ArmServiceUri { get; }
        string UtilitiesServiceUri { get; }
    }
}
