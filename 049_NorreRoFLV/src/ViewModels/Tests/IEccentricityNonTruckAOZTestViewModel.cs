/*
 * Settings and rows of the non-truck eccentricity test with accuracy of zero: selectable test
 * method and scale type, the reading collection, a periodic-inspection flag and the device class.
 */
using System.Collections.ObjectModel;

using NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
public interface IEccentricityNonTruckAOZTestViewModel
{
bool IsPeriodicInspection { get; }
EnumListItem<FlvTestMethod> Method { get; set; }
EnumListItem<ScaleType> ScaleType { get; set; }
ObservableCollection<IEccentricityNonTruckAOZReadingItem> ReadingItems { get; set; }
string CertificateDeviceClass { get; }
}
}
