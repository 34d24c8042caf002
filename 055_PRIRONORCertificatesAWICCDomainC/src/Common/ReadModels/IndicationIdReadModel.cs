/*
 * Wraps only a Guid identifier as a mutable read model.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class IndicationIdReadModel
    {
        public Guid Id { get; set; }
    }
}
