/*
 * Footer data that copies the technician's name and number and the application file version once,
 * at construction. Both constructor arguments are required, and a null argument throws
 * ArgumentNullException. Initialize has nothing to load and completes at once.
 */
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Master.ViewModel
{
    public class AwiccMainFooterContentModel : IInitializable
    {
        public AwiccMainFooterContentModel(TechnicianRecord technician, MiracalVersion versionInfo)
        {
            if (technician == null)
            {
                throw new ArgumentNullException(nameof(technician));
            }

            if (versionInfo == null)
            {
                throw new ArgumentNullException(nameof(versionInfo));
            }

            TechnicianName = technician.Name;
            TechnicianNumber = technician.Number;
            Version = versionInfo.Info.FileVersion;
        }

        public string TechnicianName { get; }

        public string TechnicianNumber { get; }

        public string Version { get; }

        public Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
