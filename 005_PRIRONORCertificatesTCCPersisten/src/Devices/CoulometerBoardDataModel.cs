/*
 * Describes the coulometer board under test. It derives from ComponentDataModel directly, not
 * DeviceDataModel, so it declares its own test selection and as-found flag. Its test list starts
 * empty and read-only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    public sealed class CoulometerBoardDataModel : ComponentDataModel
    {
        public CoulometerBoardTestSelectionDataModel TestSelection { get; set; }
        public bool IsAsFoundCompleted { get; set; }
        public ReadOnlyCollection<CoulometerBoardCalibrationDataModel> Tests { get; set; } = new List<CoulometerBoardCalibrationDataModel>().AsReadOnly();
    }
}
