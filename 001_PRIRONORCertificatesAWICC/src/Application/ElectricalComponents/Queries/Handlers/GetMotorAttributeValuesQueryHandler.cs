/*
 * Answers the motor attribute-values query by asking the motor values provider for its
 * manufacturers and models and returning both in one MotorAttributeValues object.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents;

    public class GetMotorAttributeValuesQueryHandler : IRequestHandler<GetMotorAttributeValuesQuery, MotorAttributeValues>
    {
        private readonly IElectricComponentMotorValuesProvider _componentMotorValuesProvider;

        public GetMotorAttributeValuesQueryHandler(IElectricComponentMotorValuesProvider componentMotorValuesProvider)
        {
            _componentMotorValuesProvider = componentMotorValuesProvider ?? throw new ArgumentNullException(nameof(componentMotorValuesProvider));
        }

        /// <summary>
        /// The request object is never read, so every query gets the same provider lists.
        /// </summary>
        public async Task<MotorAttributeValues> Handle(GetMotorAttributeValuesQuery request, CancellationToken cancellationToken)
        {
            // The two provider calls are awaited in sequence, and a failure or cancellation in
            // either one propagates so that nothing is returned.
            MotorAttributeValues result = new MotorAttributeValues
            {
                Manufacturers = await _componentMotorValuesProvider.GetManufacturers(cancellationToken).ConfigureAwait(true),
                Models = await _componentMotorValuesProvider.GetModels(cancellationToken).ConfigureAwait(true)
            };

            return result;
        }
    }
}
