/*
 * Holds the two extra services, performance verification and preventive maintenance, each as a
 * Lockable flag built from a plain bool.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform
{
    public sealed class AdditionalServicesDto
    {
        public Lockable<bool> PerformanceVerification { get; set; }
        public Lockable<bool> PreventiveMaintenance { get; set; }

        public AdditionalServicesDto(bool performanceVerification, bool preventiveMaintenance)
        {
            PerformanceVerification = new Lockable<bool>(performanceVerification);
            PreventiveMaintenance = new Lockable<bool>(preventiveMaintenance);
        }

        /// <summary>
        /// Leaves both flags null; callable only within this assembly.
        /// </summary>
        internal AdditionalServicesDto() { }
    }
}
