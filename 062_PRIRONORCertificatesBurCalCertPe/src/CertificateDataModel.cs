/*
 * Defines the root document of a burette calibration certificate and the small value types it
 * shares with the other models. CertificateDataModel groups order data, the device under test,
 * calibration dates, location, customer, the device list, import settings, equipment and
 * calibration results. Its constructor stamps ModelVersion from this library's assembly.
 * NumericDataModel keeps a measured value in exact and rounded form, and
 * ExactDecimalPlacesConverter writes both as raw invariant text so decimals keep their digits in
 * JSON.
 */
using System;
using System.Reflection;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Converters;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Customer;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Import;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

public sealed class CertificateDataModel
{
    public CertificateDataModel()
    {
        // GetExecutingAssembly returns the assembly that contains this constructor, so the version
        // follows builds of this library, not of the host application.
        var modelVersionLocal = Assembly.GetExecutingAssembly().GetName().Version;
        ModelVersion = $"{modelVersionLocal.Major}.{modelVersionLocal.Minor}.{modelVersionLocal.Build}";
    }

    //---------------------------------
    // Папка Сертификата
    //---------------------------------

    public string Id { get; set; }

    public string ModelVersion { get; set; }

    //---------------------------------
    // Секция: Раздел заказа на поверку
    //---------------------------------

    public string CertificateCode { get; set; }

    public string ServiceProvider { get; set; }

    public string ServiceOrder { get; set; }

    public string AssignmentContactData { get; set; }

    public string Memo { get; set; }

    /// <summary>
    /// Cancelled and Completed are two independent flags rather than one state value.
    /// </summary>
    public bool Cancelled { get; set; }

    public bool Completed { get; set; }

    public string Remarks { get; set; }

    //---------------------------------
    // Секция: Поверяемое устройство: титратор/бюретка
    //---------------------------------

    public BuretteDeviceDataModel Burette { get; set; }

    /// <summary>
    /// Holds the calibration dates and the series and reference burette records separately from the
    /// Burette device data.
    /// </summary>
    public DevicesCalibrationInfoDataModel CalibrationInfo { get; set; }

    //---------------------------------
    // Секция: Место выполнения поверки
    //---------------------------------

    public DeviceLocationDataModel DeviceLocation { get; set; }

    //---------------------------------
    // Секция: Владелец средства измерения
    //--------------------------------

    public CustomerDataModel Customer { get; set; }

    //---------------------------------
    // Секция: Поверяемое устройство: БЮРЕТОЧНЫЙ ДАТЧИК реверсивный/нереверсивный
    //---------------------------------
    public DeviceCollectionDataModel DeviceCollection { get; set; }

    //---------------------------------
    // Секция: Импорт данных об эталоне и рабочем эталоне
    //---------------------------------

    public ImportDataModel ImportData { get; set; }

    //---------------------------------
    // Секция: Оборудование
    //---------------------------------

    public EquipmentSetDataModel EquipmentSet { get; set; }

    //---------------------------------
    // Секция: Поверка
    //---------------------------------

    public BuretteCalibrationDataModel BuretteCalibration { get; set; }
}

/// <summary>
/// Location is kept as free text; DeviceDataModel repeats the same three fields for each device.
/// </summary>
public class DeviceLocationDataModel
{
    public string Building { get; set; }

    public string Floor { get; set; }

    public string Room { get; set; }
}

public class DevicesCalibrationInfoDataModel
{
    /// <summary>
    /// These dates are not nullable, so a date missing from the JSON reads back as
    /// DateTimeOffset.MinValue rather than null.
    /// </summary>
    public DateTimeOffset NextCertificationDate { get; set; }

    public DateTimeOffset CalibrationDate { get; set; }

    public BuretteCalibrationInfoDataModel SeriesBurette { get; set; }

    public BuretteCalibrationInfoDataModel ReferenceBurette { get; set; }
}

public class BuretteCalibrationInfoDataModel
{
    public string SerialNumber { get; set; }

    public DateTimeOffset AsFoundCertificationDate { get; set; }

    public DateTimeOffset AsLeftCertificationDate { get; set; }
}

public class NumericDataModel
{
    /// <summary>
    /// The converter writes the decimal's invariant text raw, so scale and trailing digits such as
    /// 0.0500 survive a round trip.
    /// </summary>
    [JsonConverter(typeof(ExactDecimalPlacesConverter))]
    public decimal OriginalValue { get; set; }

    [JsonConverter(typeof(ExactDecimalPlacesConverter))]
    public decimal RoundedValue { get; set; }

    public int Precision { get; set; }

    public string Format { get; set; }

    public string FormattedValue { get; set; }

    /// <summary>
    /// Returns FormattedValue when it has non-whitespace text. Otherwise it falls back to
    /// RoundedValue in the invariant culture, so 0.0500 prints as "0.0500" with a dot regardless of
    /// the machine's culture.
    /// </summary>
    public override string ToString()
    {
        if (!string.IsNullOrWhiteSpace(FormattedValue))
        {
            return FormattedValue;
        }

        return RoundedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// Titrator and BuretteDrive are pinned to 0 and 1; Certificate and ProductInformation follow as 2
/// and 3. DeviceDataModel stores this enum by name.
/// </summary>
public enum ComponentTypeDataModel
{
    Titrator = 0,

    BuretteDrive = 1,

    Certificate,

    ProductInformation
}

/// <summary>
/// Members have no explicit values, so NA is 0 and an unset result defaults to NA. The enum has no
/// converter of its own; it is written by name only where a property adds StringEnumConverter, as
/// the error model's Result does.
/// </summary>
public enum TestResultDataModel
{
    NA,

    Failed,

    Passed,

    NotTested,

    NotApplicable,

    Tested
}
