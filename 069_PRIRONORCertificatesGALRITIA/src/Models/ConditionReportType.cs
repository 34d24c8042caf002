/*
 * Which checklist a condition entry belongs to: sensor or transmitter.
 */
namespace PRIRONOR.Certificates.GALRITIA.Models
{
    public enum ConditionReportType
    {
        Sensor,
        Transmitter
    }
}
