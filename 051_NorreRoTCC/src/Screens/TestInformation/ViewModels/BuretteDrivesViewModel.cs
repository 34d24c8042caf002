/*
 * Loads the burette drives for the test information screen. After the base panel initializes, one
 * GetDeviceInformationQuery goes through the courier. Its burette drive entries become
 * DeviceInfoViewModel rows built by the shared CreateDeviceInfo, while a failed result goes to
 * RegisterNotifiedResult instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    public class BuretteDrivesViewModel : DevicePanelViewModel
    {
        /// <summary>
        /// Stays null until a query succeeds, and a failed load leaves it unchanged.
        /// </summary>
        public IReadOnlyCollection<DeviceInfoViewModel> BuretteDrives { get; private set; }

        public BuretteDrivesViewModel(DevicePanelViewModelArgs args)
            : base(args)
        {
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            await base.Initialize(cancellationToken).ConfigureAwait(true);
            await InitializeData(cancellationToken).ConfigureAwait(true);
        }

        private async Task InitializeData(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new GetDeviceInformationQuery(), cancellationToken)
                .ConfigureAwait(true);

            // ToList builds the rows once, so later reads reuse the same view models.
            ValidationStateBuilder.Pure(result)
                .TapError(RegisterNotifiedResult)
                .Tap(deviceInfo => BuretteDrives = deviceInfo.Value.BuretteDrives.Select(CreateDeviceInfo).ToList());
        }
    }
}
