using System.ComponentModel;
using NorreRo.Usp.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.Installers
{
    /// <summary>
    /// Tells the specification whether a screen, on moving on, left the device unlike the stored
    /// specification: of the screens in this module only the device screen shows what it holds (the
    /// terminal, taken from it where it names one), so another terminal entered there is a change; the
    /// other screens change none of it (null).
    /// </summary>
    public class SpecificationChangeComparer : IChangeComparer<INotifyPropertyChanged, UspSpecificationData>
    {
        public bool? Compare(INotifyPropertyChanged source, UspSpecificationData target)
        {
            if (!(source is DeviceViewModel device))
            {
                return null;
            }

            var stored = target.TerminalSpecData;
            return Differs(stored.TerminalModel, device.TerminalModel)
                   || Differs(stored.TerminalAssetNumber, device.TerminalAssetNumber)
                   || Differs(stored.TerminalSerialNumber, device.TerminalSerialNumber);
        }

        private static bool Differs(string stored, string entered) => !string.IsNullOrEmpty(stored) && stored != entered;
    }
}
