/*
 * Read-only view of an error-of-indication test for a tare simulation: the optional tare value and
 * the increasing and decreasing reading lists.
 */
using System.Collections.Generic;

using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
public interface ITareSimulatorData
{
double? TareValue { get; }

IEnumerable<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> IncreasingReadings { get; }

IEnumerable<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> DecreasingReadings { get; }
}
}
