/*
 * Base class for the device panels. It keeps the translation and courier from
 * DevicePanelViewModelArgs for subclasses and builds device row view models from them.
 */
using System;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation;
using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    public class DevicePanelViewModel : HubValidableModel
    {
        internal readonly Translation _translation;
        internal readonly IRequestCourier _courier;

        protected DevicePanelViewModel(DevicePanelViewModelArgs args) : base(args.Logger, args.Translation)
        {
            // Both null checks name args as the parameter, and they run after the base constructor
            // has already received args.Translation.
            _translation = args.Translation ?? throw new ArgumentNullException(nameof(args));
            _courier = args.Courier ?? throw new ArgumentNullException(nameof(args));
        }
        
        protected DeviceInfoViewModel CreateDeviceInfo(DeviceInfoResponse bd) =>
            new DeviceInfoViewModel(_courier, Logger, _translation, bd);
    }
}
