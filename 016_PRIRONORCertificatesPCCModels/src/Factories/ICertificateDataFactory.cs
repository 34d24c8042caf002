using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace PRIRONOR.Certificates.PCC.Factories
{
    /// <summary>
    /// Creates each blank record the PCC screens fill; one method per record type.
    /// </summary>
    public interface ICertificateDataFactory
    {
        SystemDefinitionData CreateSystemDefinitionData();
        ReferenceData CreateReferenceData();
        ConfirmationData CreateConfirmationData();
        MeasurementUnitsData CreateMeasurementUnitsData();
        MeasurementReadingPartModel CreateMeasurementPartModel();
        MeasurementReadingPartReading CreateMeasurementPartReading();
        ConductivityData CreateConductivityData();
        RelayReadingEntry CreateRelayReadingEntry();
        ChannelReadingEntry CreateChannelReadingEntry();
        PointChannelEntry CreatePointChannelEntry();

        SystemPartMan CreateSystemPartMan();
        SystemPartManSerial CreateSystemPartManSerial();
        SystemPartManUnitDate CreateSystemPartManUnitDate();
        SystemPartManTagUnitDate CreateSystemPartManTagUnitDate();
        SystemPartManPartDate CreateSystemPartManPartDate();
        SystemPartPartSerial CreateSystemPartPartSerial();
        SystemPartRevTag CreateSystemPartRevTag();
        SystemPartSensor CreateSystemPartSensor();
        SystemPartSoftTag CreateSystemPartSoftTag();
        SystemPartSoftTagDate2 CreateSystemPartSoftTagDate2();
        SystemPartSerialSoftTagDate2 CreateSystemPartSerialSoftTagDate2();
        SystemPartTagDate2 CreateSystemPartTagDate2();
        SystemPartTagVerDate2 CreateSystemPartTagVerDate2();
        SystemPartCatLotDate CreateSystemPartCatLotDate();
        SystemPartManDate CreateSystemPartManDate();
        SystemPartManDate2 CreateSystemPartManDate2();
        SystemPartDate2 CreateSystemPartDate2();
        SystemPartLot CreateSystemPartLot();
        SystemPartManTag CreateSystemPartManTag();
    }
}
