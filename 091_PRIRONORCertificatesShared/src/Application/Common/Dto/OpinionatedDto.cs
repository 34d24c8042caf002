using System.Collections.Generic;

using AutoMapper;

using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.Shared.Application.Common.Dto
{
    /// <summary>
    /// Allows for adding additional per-entity level feedback to the response by allowing to attach
    /// optional opinions to an entity.
    /// </summary>
    public abstract record OpinionatedDto
    {
        /// <summary>
        /// Gets or sets optional entity-level feedback (opinions).
        /// </summary>
        public IList<Opinion> Opinions { get; set; } = new List<Opinion>();
    }
}
