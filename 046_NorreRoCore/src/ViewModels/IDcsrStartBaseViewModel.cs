/*
 * Start view model that creates a report for a device type, skips the report, or saves and closes.
 */
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels
{
    public interface IDcsrStartBaseViewModel : IDcsrViewModel
    {
        void CreateDcsrReport(DeviceType deviceType);
        void SkipDcsrReport();
        void SaveAndCloseOrDoDcsr(object obj);    
    }
}
