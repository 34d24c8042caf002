/*
 * Holds the technician's name and number and the file version for the master footer. The values
 * are read once in the constructor and exposed as read-only properties.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BurCalCert.Master.Footer
{
    public class FooterContentModel: IInitializable
    {
        public FooterContentModel(TechnicianRecord technician, MiracalVersion versionInfo)
        {
            if (technician == null)
            {
                throw new ArgumentNullException(nameof(technician));
            }
            if (versionInfo == null)
            {
                throw new ArgumentNullException(nameof(versionInfo));
            }

            // The strings are copied here, so later changes to the technician record do not reach
            // the footer.
            TechnicianName = technician.Name;
            TechnicianNumber = technician.Number;
            Version = versionInfo.Info.FileVersion;
        }

        public string TechnicianName { get; }
        
        public string TechnicianNumber { get; }

        public string Version { get; }

        /// <summary>
        /// Everything is set in the constructor, so initialization has nothing to load and
        /// completes at once.
        /// </summary>
        public Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
