/*
 * Internal, synchronous true-or-false check of a test setup DTO, generic over types that implement
 * ITestSetupDto.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;

namespace PRIRONOR.Certificates.EP.Domain.Validators
{
    internal interface ITestSetupValidator<T> where T : ITestSetupDto
    {
        bool TestIsValid(T testSetup);
    }
}
