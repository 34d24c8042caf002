using System;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain
{
    /// <summary>
    /// Represents a Tare Vessel
    /// </summary>
    public class TareVesselModel : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TareVesselModel"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="description">The description.</param>
        public TareVesselModel(string id, string description)
        {
            // Id must be neither null nor empty; otherwise construction fails and no instance
            // exists.
            Id = id.RequireArgument(nameof(id), true).NotNullOrEmpty();
            // Description is stored as given, with no validation step here.
            Description = description;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; }

        /// <summary>
        /// The copy is built through the constructor, so its Id passes the same validation again
        /// and Description is carried over exactly as stored.
        /// </summary>
        public object Clone()
            => new TareVesselModel(Id, Description);
    }
}
