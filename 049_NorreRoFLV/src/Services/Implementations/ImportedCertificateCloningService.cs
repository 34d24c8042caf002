using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Services.Implementations
{
    /// <summary>
    /// Imports a conforming repair certificate into the certificate being created: the device's
    /// inspection data (type, platform, CE mark, software, approval, modules), the peripherals,
    /// the device use, the visual exams, the selected weights, the other tests and the weighing
    /// tests are copied (deep copies, so editing the new certificate leaves the repair untouched);
    /// the new certificate is marked as imported, unmodified, and keeps the repair's inspection type.
    /// </summary>
    internal class ImportedCertificateCloningService : ICertificateCloningService
    {
        public void CloneCertificate(IFLVCertificate inputCertificate, IFLVCertificate outputCertificate)
        {
            var from = inputCertificate.Device;
            var to = outputCertificate.Device;
            to.DeviceType = from.DeviceType;
            to.PerformPeriodicRevision = from.PerformPeriodicRevision;
            to.PlatformModel = from.PlatformModel;
            to.PlatformSerialModel = from.PlatformSerialModel;
            to.NationalOrEuropean = from.NationalOrEuropean;
            to.YearOfCEMark = from.YearOfCEMark;
            to.NotifiedBodyOfCE = from.NotifiedBodyOfCE;
            to.CeMarkConformAndPresent = from.CeMarkConformAndPresent;
            to.SoftwareVersion = from.SoftwareVersion;
            to.SoftwareChecksum = from.SoftwareChecksum;
            to.TypeApproval = from.TypeApproval;
            to.RevisionOfTypeApproval = from.RevisionOfTypeApproval;
            to.MtaIdDid = from.MtaIdDid;
            to.DepartmentNumber = from.DepartmentNumber;
            to.CustomerNotLocatedInDepartment = from.CustomerNotLocatedInDepartment;
            to.Comment = from.Comment;
            to.ChecksumAndVersionVerified = from.ChecksumAndVersionVerified;
            to.ModelOfIndicator = from.ModelOfIndicator;
            to.SerialNumberOfIndicator = from.SerialNumberOfIndicator;
            to.NumberOfModules = from.NumberOfModules;
            to.Modules = from.Modules?.Clone();

            outputCertificate.NumberOfPeripherals = inputCertificate.NumberOfPeripherals;
            outputCertificate.Peripherals = inputCertificate.Peripherals?.Clone();
            outputCertificate.DeviceUseRun = inputCertificate.DeviceUseRun?.Clone() ?? outputCertificate.DeviceUseRun;
            outputCertificate.VisualExamAsFoundRun = inputCertificate.VisualExamAsFoundRun?.Clone();
            outputCertificate.VisualExamAsLeftRun = inputCertificate.VisualExamAsLeftRun?.Clone();
            outputCertificate.SelectedWeights = inputCertificate.SelectedWeights?.Clone();
            outputCertificate.OtherTests = inputCertificate.OtherTests?.Clone();
            outputCertificate.ErrorOfIndication = inputCertificate.ErrorOfIndication?.Clone();
            outputCertificate.Eccentricity = inputCertificate.Eccentricity?.Clone();
            outputCertificate.Repeatability = inputCertificate.Repeatability?.Clone();

            outputCertificate.ImportedFromOtherCert = true;
            outputCertificate.ImportedDataModified = false;
            outputCertificate.ImportedFromQuickRepair = inputCertificate.InspectionData?.InspectionType == TypeOfInspection.QuickRepair;
            outputCertificate.InspectionData.ImportedInspectionType = inputCertificate.InspectionData?.InspectionType;
        }
    }
}
