/*
 * Declares a MediatR request that carries a decimal test load and the current readability
 * collection. Its response holds a readability collection.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection
{
    public class GetExternalScaleRepeatabilityTestReadabilityQuery : IRequest<ExternalScaleRepeatabilityTestReadability>
	{
		public decimal TestLoad
        {
            get; set;
        }

        /// <summary>
        /// Neither reference property here or in the response is initialised, so each stays null
        /// until a caller sets it.
        /// </summary>
        public IReadabilityCollection CurrentReadability
        {
            get; set;
        }
	}

	public class ExternalScaleRepeatabilityTestReadability
	{
		public IReadabilityCollection Readability
        {
            get; set;
        }
	}
}
