/*
 * Test-level data for error of indication, adding the selected test method.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
internal interface IErrorOfIndicationTestModelData : ITestViewModelData
{
EnumListItem<FlvTestMethod> Method { get; }
}
}
