/*
 * Treats two test setup DTOs as equal when both their certificate id and their Guid match, and
 * ignores every other member.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class TestSetupDtoEqualityComparer<T> : IEqualityComparer<T> where T : ITestSetupDto
    {
        public bool Equals(T x, T y)
        {
            // Two nulls are equal through ReferenceEquals, and one null is unequal. The string
            // comparison is ordinal and case-sensitive.
            return ReferenceEquals(x, y) || x is not null && y is not null
                                         && x.CertificateId == y.CertificateId
                                         && x.Id == y.Id;
        }

        public int GetHashCode(T obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            return HashCodeHelper.GetHashCode(obj.CertificateId, obj.Id);
        }
    }
}
