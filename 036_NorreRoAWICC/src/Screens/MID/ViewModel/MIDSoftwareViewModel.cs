/*
 * Holds ten translatable string properties for a screen element: a version and an id for each of
 * five software components. The constructor builds each property with the shared translations and
 * registers all ten with the base class's validation through AddValidables, and Dispose removes
 * the same ten. Values come in through SetValues from a MIDSoftwareDto, or through Init, which
 * seeds only the HMI version from defaults. They go back out through CreateDto, which copies the
 * current values into a new dto. RegisterValidationResult hands one validation result to every
 * property so each can show its own state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.MID.ViewModel
{
    public class MIDSoftwareViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        /// <summary>
        /// Guards Dispose so that RemoveValidables runs at most once, even if Dispose is called
        /// again.
        /// </summary>
        private bool _isDisposed;

        public ViewModelPropertyEx<string> SortwareVersionHMI { get; }
        public ViewModelPropertyEx<string> SortwareVersionLoadcell { get; }
        public ViewModelPropertyEx<string> SortwareVersionXRTCCore { get; }

        public ViewModelPropertyEx<string> SortwareVersionXupdater { get; }
        public ViewModelPropertyEx<string> SortwareVersionOctoCSM { get; }
        public ViewModelPropertyEx<string> SortwareIdHMI { get; }
        public ViewModelPropertyEx<string> SortwareIdLoadcell { get; }
        public ViewModelPropertyEx<string> SortwareIdXRTCCore { get; }
        public ViewModelPropertyEx<string> SortwareIdXupdater { get; }
        public ViewModelPropertyEx<string> SortwareIdOctoCSM { get; }

        public MIDSoftwareViewModel(ILogger logger, MIDTranslations translation)
            : base(logger, translation)
        {
            // Each property gets its own member name through nameof, together with the
            // translations.
            this.SortwareVersionHMI = new ViewModelPropertyEx<string>(nameof(SortwareVersionHMI), translation);
            this.SortwareVersionLoadcell = new ViewModelPropertyEx<string>(nameof(SortwareVersionLoadcell), translation);
            this.SortwareVersionXupdater = new ViewModelPropertyEx<string>(nameof(SortwareVersionXupdater), translation);
            this.SortwareVersionXRTCCore = new ViewModelPropertyEx<string>(nameof(SortwareVersionXRTCCore), translation);
            this.SortwareVersionOctoCSM = new ViewModelPropertyEx<string>(nameof(SortwareVersionOctoCSM), translation);
            this.SortwareIdHMI = new ViewModelPropertyEx<string>(nameof(SortwareIdHMI), translation);
            this.SortwareIdLoadcell = new ViewModelPropertyEx<string>(nameof(SortwareIdLoadcell), translation);
            this.SortwareIdXupdater = new ViewModelPropertyEx<string>(nameof(SortwareIdXupdater), translation);
            this.SortwareIdOctoCSM = new ViewModelPropertyEx<string>(nameof(SortwareIdOctoCSM), translation);
            this.SortwareIdXRTCCore = new ViewModelPropertyEx<string>(nameof(SortwareIdXRTCCore), translation);

            // This list and the RemoveValidables list in Dispose are kept identical, so disposal
            // undoes exactly what the constructor registered.
            AddValidables(
                SortwareIdHMI, SortwareIdLoadcell, SortwareIdOctoCSM, SortwareIdXRTCCore, SortwareIdXupdater,
                SortwareVersionHMI, SortwareVersionLoadcell, SortwareVersionOctoCSM, SortwareVersionXRTCCore,
                SortwareVersionXupdater);
        }

        /// <summary>
        /// Completes at once with true and does not touch the properties; values leave this model
        /// only through CreateDto.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The same whole result goes to all ten properties; none of them receives a per-field
        /// slice of it.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> result)
        {
            SortwareVersionHMI.RegisterValidatedResult(result);
            SortwareVersionLoadcell.RegisterValidatedResult(result);
            SortwareVersionXupdater.RegisterValidatedResult(result);
            SortwareVersionXRTCCore.RegisterValidatedResult(result);
            SortwareVersionOctoCSM.RegisterValidatedResult(result);
            SortwareIdHMI.RegisterValidatedResult(result);
            SortwareIdLoadcell.RegisterValidatedResult(result);
            SortwareIdXupdater.RegisterValidatedResult(result);
            SortwareIdOctoCSM.RegisterValidatedResult(result);
            SortwareIdXRTCCore.RegisterValidatedResult(result);
        }

        /// <summary>
        /// Seeds only the HMI version from the defaults; the other nine properties keep whatever
        /// they held. It uses SetValue, where SetValues uses Populate.
        /// </summary>
        internal void Init(MIDOptionsDefaults midDefaults)
        {
            this.SortwareVersionHMI.SetValue(midDefaults.HMISoftwareVersion);
        }

        /// <summary>
        /// Copies each dto field into the matching property through Populate. A null software
        /// throws NullReferenceException at the first line.
        /// </summary>
        internal void SetValues(MIDSoftwareDto software)
        {
            SortwareVersionHMI.Populate(software.SortwareVersionHMI);
            SortwareVersionLoadcell.Populate(software.SortwareVersionLoadcell);
            SortwareVersionXupdater.Populate(software.SortwareVersionXupdater);
            SortwareVersionXRTCCore.Populate(software.SortwareVersionXRTCCore);
            SortwareVersionOctoCSM.Populate(software.SortwareVersionOctoCSM);
            SortwareIdHMI.Populate(software.SortwareIdHMI);
            SortwareIdLoadcell.Populate(software?.SortwareIdLoadcell);
            SortwareIdXupdater.Populate(software.SortwareIdXupdater);
            SortwareIdOctoCSM.Populate(software.SortwareIdOctoCSM);
            SortwareIdXRTCCore.Populate(software.SortwareIdXRTCCore);
        }

        /// <summary>
        /// Mirrors SetValues field by field. Adding a component means updating the properties, the
        /// constructor, both validable lists, RegisterValidationResult, SetValues and this
        /// initializer.
        /// </summary>
        internal MIDSoftwareDto CreateDto()
        {
            var model = new MIDSoftwareDto
            {
                SortwareIdHMI = SortwareIdHMI.Value,
                SortwareIdLoadcell = SortwareIdLoadcell.Value,
                SortwareIdOctoCSM = SortwareIdOctoCSM.Value,
                SortwareIdXRTCCore = SortwareIdXRTCCore.Value,
                SortwareIdXupdater = SortwareIdXupdater.Value,
                SortwareVersionHMI = SortwareVersionHMI.Value,
                SortwareVersionLoadcell = SortwareVersionLoadcell.Value,
                SortwareVersionOctoCSM = SortwareVersionOctoCSM.Value,
                SortwareVersionXRTCCore = SortwareVersionXRTCCore.Value,
                SortwareVersionXupdater = SortwareVersionXupdater.Value
            };

            return model;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Cleanup runs only on the Dispose() path (disposing true); on the finalizer path
                // the properties are left alone.
                if (disposing)
                {
                    RemoveValidables(
                        SortwareIdHMI, SortwareIdLoadcell, SortwareIdOctoCSM, SortwareIdXRTCCore, SortwareIdXupdater,
                        SortwareVersionHMI, SortwareVersionLoadcell, SortwareVersionOctoCSM, SortwareVersionXRTCCore,
                        SortwareVersionXupdater);
                }
                _isDisposed = true;
            }
            // Runs on every call, repeated ones included, because it sits outside the _isDisposed
            // guard.
            base.Dispose(disposing);
        }
    }
}
