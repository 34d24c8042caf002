/*
 * Holds the junction box section of the electrical components screen: one Type property plus the
 * list of allowed types. Initialize fetches the list through the mediator, and SetData writes a
 * stored type into the property. JunctionBoxData reads the type back, and RegisterValidationResult
 * hands the shared result to the property. Save does no work and always reports success.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetJunctionBoxTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class JunctionBoxViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed = false;
        public ViewModelPropertyEx<string> Type { get; }
        /// <summary>
        /// Starts as an empty read-only array so bindings never see null before Initialize.
        /// Initialize then replaces it with whatever the query returns, null included.
        /// </summary>
        public IReadOnlyCollection<string> Types { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public JunctionBoxViewModel(ILogger logger, ElectricalComponentsTranslation translation, IMediator mediator) : base(logger, translation)
        {
            if (translation == null)
            {
                throw new ArgumentNullException(nameof(translation));
            }
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            Type = new ViewModelPropertyEx<string>("JunctionBoxType", translation, ViewModelPropertyOptions.AutoRefresh);
            this.AddValidables(Type);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The query result is assigned as returned, with no fallback to the empty default.
            var types = await _mediator.Send(new GetJunctionBoxTypesQuery(), cancellationToken).ConfigureAwait(true);
            Types = types;
        }

        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            Type.RegisterValidatedResult(resp);
        }

        /// <summary>
        /// Assigns Value directly, whereas the IPC section fills its properties through Populate.
        /// </summary>
        internal void SetData(string junctionBoxType)
        {
            Type.Value = junctionBoxType;
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        public JunctionBoxDto JunctionBoxData
        {
            get
            {
                // Assigns the Type property object itself to the DTO, rather than a value taken
                // from it as the IPC section does with ValueAsLockable.
                return new JunctionBoxDto()
                {
                    Type = Type
                };
            }
        }

        /// <summary>
        /// The guard makes removal of the validable run once. Repeated calls only reach
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    this.RemoveValidables(Type);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
