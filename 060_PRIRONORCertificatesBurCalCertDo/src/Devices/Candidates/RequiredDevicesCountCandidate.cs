/*
 * Immutable record wrapping device read models in a ReadOnlyCollection, so holders cannot add or
 * remove items through it.
 */
using System.Collections.ObjectModel;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;

public sealed record RequiredDevicesCountCandidate(ReadOnlyCollection<DeviceReadModel> Devices);
