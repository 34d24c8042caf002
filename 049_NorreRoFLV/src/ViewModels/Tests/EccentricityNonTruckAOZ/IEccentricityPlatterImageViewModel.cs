/*
 * Platter picture for the eccentricity test: it follows reading points by position and switches
 * its image and point count by scale type.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
public interface IReadingPoint
{
int Position { get; }
}

public interface IReadingPointObserver
{
void OnReadingPointChanged(IReadingPoint point);
}

public interface IEccentricityPlatterImageViewModel : IReadingPointObserver
{
int? NumberOfPoints { get; }

string PlatterImageUri { get; }

void ChangePlatterData(ScaleType? scaleType);
}
}
