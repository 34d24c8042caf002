/*
 * Observer contracts that link weight-setting panels to reading rows. Each panel holds a method,
 * an applied weight, an MPE, a verification value and a readability, and it accepts observers of
 * its own kind. NotifyObservers pairs with UpdateEccentricity or UpdateAOZ, which receive the
 * panel itself; the eccentricity panel adds an error readability and its MPE calculation.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Shared;



namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
public interface IWeightSettingViewModel
{
FlvTestMethod? Method { get; set; }
double WeightApplied { get; set; }
double Mpe { get; }
double Verification { get; }
double Readability { get; }
}

public interface IEccentricityObserver
{
void UpdateEccentricity(IEccentricityWeightSettingViewModel vm);
}

public interface IAOZObserver
{
void UpdateAOZ(IAOZWeightSettingViewModel vm);
}

public interface IAOZWeightSettingViewModel : IWeightSettingViewModel
{
void AttachObserver(IAOZObserver observer);

void DetachObserver(IAOZObserver observer);

void NotifyObservers();
}

public interface IEccentricityWeightSettingViewModel : IWeightSettingViewModel
{
void AttachObserver(IEccentricityObserver observer);

void DetachObserver(IEccentricityObserver observer);

void NotifyObservers();

double ErrorReadability { get; }

IEccentricityCalculation Calculations { get; }
}
}
