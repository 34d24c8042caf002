/*
 * Footer data for the EP main screen: the technician's name and number and the application file
 * version. These are copied once from the constructor arguments into get-only properties.
 * Initialize has no work to do and completes immediately.
 */
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;

namespace NorreRo.EP.Master.ViewModel
{
    public class EpMainFooterContentModel : IInitializable
    {

        public EpMainFooterContentModel(TechnicianRecord technician, MiracalVersion versionInfo)
        {
            // Both arguments are required because their members are read right below; a null
            // technician or null version info throws before any property is set.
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

        #region Props
        
        public string TechnicianName { get; }
        public string TechnicianNumber { get; }
        public string Version { get; }

        #endregion


        #region Implementation of IInitializable

        /// <inheritdoc />
        public Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
        #endregion
    }
}
