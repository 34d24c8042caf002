using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Master.ViewModel
{
    /// <summary>
    /// Footer of the BTR wizard: the signed-in technician and the program's version, taken once.
    /// </summary>
    public class BtrMainFooterContentModel : IInitializable
    {
        public BtrMainFooterContentModel(TechnicianRecord technician, MiracalVersion versionInfo)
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
