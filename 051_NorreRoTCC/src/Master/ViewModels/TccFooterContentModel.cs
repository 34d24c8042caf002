/*
 * Captures the technician's name and number and the program's file version for the certificate
 * footer. All three are read once, at construction, and kept as read-only values. Both constructor
 * arguments are required.
 */
using System;
using NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.TCC.Master.ViewModels
{
    public class TccFooterContentModel : ViewModel, IInitializable, ITechnicianViewModel
    {
        public TccFooterContentModel(TechnicianRecord technician, MiracalVersion versionInfo)
        {
            if (technician == null)
            {
                throw new ArgumentNullException(nameof(technician));
            }

            if (versionInfo == null)
            {
                throw new ArgumentNullException(nameof(versionInfo));
            }

            this.TechnicianName = technician.Name;
            this.TechnicianNumber = technician.Number;
            // Only the FileVersion string is kept, read at construction; changes made later to
            // versionInfo are not reflected here.
            this.Version = versionInfo.Info.FileVersion;
        }

        public string TechnicianName { get; }

        public string TechnicianNumber { get; }

        public string Version { get; }
    }
}
