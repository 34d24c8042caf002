/*
 * Lists the devices under test: any number of D-Sens units and burette drives, each list starting
 * empty, and at most one coulometer board, which stays null until it is assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// The class represents the list of devices under test.
    /// </summary>
    public sealed class DevicesDataModel
    {
        public ReadOnlyCollection<DSensDataModel> DSenses { get; set; } = new List<DSensDataModel>().AsReadOnly();

        public CoulometerBoardDataModel CoulometerBoard { get; set; }

        public ReadOnlyCollection<BuretteDriveDataModel> BuretteDrives { get; set; } = new List<BuretteDriveDataModel>().AsReadOnly();
    }
}
