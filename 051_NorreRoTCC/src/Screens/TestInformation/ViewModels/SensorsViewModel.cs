/*
 * Loads sensor details for a device panel: once base initialization finishes, it sends a
 * device-information query through the mediator and maps each returned sensor into a
 * DeviceInfoViewModel exposed as DSenses, while result errors go to RegisterNotifiedResult.
 */
using System;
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
    public class SensorsViewModel : DevicePanelViewModel
    {
        public SensorsViewModel(DevicePanelViewModelArgs args)
            : base(args)
        {
        }

        public IReadOnlyCollection<DeviceInfoViewModel> DSenses { get; private set; }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Base setup is awaited before the query is sent.
            await base.Initialize(cancellationToken);
            await InitializeData(cancellationToken);
        }

        private async Task InitializeData(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new GetDeviceInformationQuery(), cancellationToken);
            ValidationStateBuilder.Pure(result).TapError(RegisterNotifiedResult).Tap(deviceInfo =>
            {
                // DSenses is assigned only in this callback, so it stays null until a result
                // reaches it; ToList runs the mapping once.
                DSenses = deviceInfo.Value.DSenses.Select(CreateDeviceInfo).ToList();
            });
        }
    }
}
