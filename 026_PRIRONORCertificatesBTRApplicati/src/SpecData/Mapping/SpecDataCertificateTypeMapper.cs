/*
 * Copies the memo from a BTR certificate aggregate into spec data and stamps the fixed certificate
 * code "BTRM". It writes either into a new instance or into one the caller supplies.
 */
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.TypeMapping;
using System;

namespace PRIRONOR.Certificates.BTR.Application.SpecData.Mapping
{
public class SpecDataCertificateTypeMapper : ITypeMapper<BtrCertificateAggregate, BtrSpecData>
{
    public BtrSpecData Map(BtrCertificateAggregate source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        return new BtrSpecData
        {
            Memo = source.Memo,
            CertificateCode = "BTRM",
        };
    }

    /// <summary>
    /// Overwrites only Memo and CertificateCode on the given instance and returns that same
    /// instance, leaving its other properties as they were.
    /// </summary>
    public BtrSpecData Map(BtrCertificateAggregate source, BtrSpecData initial)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        if (initial == null)
        {
            throw new ArgumentNullException(nameof(initial));
        }
        initial.Memo = source.Memo;
        initial.CertificateCode = "BTRM";
        return initial;
    }
}
}
