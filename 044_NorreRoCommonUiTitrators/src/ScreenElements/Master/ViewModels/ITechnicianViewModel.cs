/*
 * Exposes read-only technician name, technician number and a version string.
 */
namespace NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels
{
    public interface ITechnicianViewModel
    {
        string TechnicianName { get; }
        string TechnicianNumber { get; }
        string Version { get; }
    }
}
