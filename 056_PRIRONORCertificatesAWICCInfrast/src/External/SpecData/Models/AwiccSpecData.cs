using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

/// <summary>
/// The specification data an AWICC certificate leaves for the device's next certificate (kept by
/// the device registry per device and certificate code, as XML): one section per screen or test,
/// the tests keyed by lane, conveyor and range or article.
/// </summary>
[Serializable]
public class AwiccSpecData : SpecificationData
{
    public override string Version => "1";

    /// <summary>
    /// The spec data is written by the application layer, not by a view model; there is nothing to
    /// verify against one.
    /// </summary>
    public override void VerifyChanges(INotifyPropertyChanged viewModel)
    {
    }

    public DeviceSpecData Device { get; set; }

    public CustomerSpecData Customer { get; set; }

    public ElectricalComponentsSpecData ElectricalComponents { get; set; }

    public MethodSelectionSpecData MethodSelection { get; set; }

    public MethodSelectionCertificateRemarksSpecData MethodSelectionCertificateRemarks { get; set; }

    public MIDOptionsSpecData MIDOptions { get; set; }

    public ConditionsSpecData Conditions { get; set; }

    public PerformanceVerificationSpecData PerformanceVerification { get; set; }

    public PreventativeMaintenanceSpecData PreventativeMaintenance { get; set; }

    public NAWISetupSpecData NAWISetup { get; set; }

    public Collection<PhotoEyeSpecData> PhotoEyes { get; set; } = new Collection<PhotoEyeSpecData>();

    public Collection<WeightSetSpecData> WeightSets { get; set; } = new Collection<WeightSetSpecData>();

    public AdditionalEquipmentSetSpecData AdditionalEquipment { get; set; }

    public Collection<CorrectionFactorSpecData> CorrectionFactors { get; set; } = new Collection<CorrectionFactorSpecData>();

    public Collection<StaticRepeatabilitySpecData> StaticRepeatability { get; set; } = new Collection<StaticRepeatabilitySpecData>();

    public Collection<StaticEccentricitySpecData> StaticEccentricity { get; set; } = new Collection<StaticEccentricitySpecData>();

    public Collection<SEOISpecData> SEOI { get; set; } = new Collection<SEOISpecData>();

    public Collection<DynamicReproducibilitySpecData> DynamicReproducibility { get; set; } = new Collection<DynamicReproducibilitySpecData>();

    public Collection<DynamicRepeatabilitySpecData> DynamicRepeatability { get; set; } = new Collection<DynamicRepeatabilitySpecData>();

    public Collection<DynamicEccentricitySpecData> DynamicEccentricity { get; set; } = new Collection<DynamicEccentricitySpecData>();

    public Collection<ArticleSpecData> Articles { get; set; } = new Collection<ArticleSpecData>();

    public ArticleCertificateRemarksSpecData ArticleCertificateRemarks { get; set; }
}
