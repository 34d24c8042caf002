/*
 * Holds the single system control type field of the electrical components screen and its list of
 * allowed types. The constructor builds the field and registers it with the validable base,
 * Initialize fills Types through one mediator query, SetData and RegisterValidationResult feed the
 * field, and SystemControlData returns it as a DTO. Dispose unregisters the field once, and Save
 * performs no work.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetSystemControlTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Translation = NorreRo.AWICC.Screens.ElectricalComponents.ElectricalComponentsTranslation;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class SystemControlTypeViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed;

        public SystemControlTypeViewModel(ILogger logger,
            ElectricalComponentsTranslation translation,
            IMediator mediator) : base(logger, translation)
        {

            // The base constructor already has translation; this discard only makes a null
            // argument throw ArgumentNullException.
            _ = translation ?? throw new ArgumentNullException(nameof(translation));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // nameof yields the member name "SystemControlType" as the key, so renaming that
            // translation member changes the key too.
            Type = new ViewModelPropertyEx<string>(nameof(Translation.SystemControlType),
                translation, ViewModelPropertyOptions.Ignore);

            AddValidables(Type);

        }


        public ViewModelPropertyEx<string> Type { get; }
        /// <summary>
        /// Starts as an empty read-only array so bindings see no options before Initialize.
        /// </summary>
        public IReadOnlyCollection<string> Types { get; private set; } = Array.AsReadOnly(Array.Empty<string>());


        internal void SetData(string type)
        {
            Type.Value = type;
        }

        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            Type.RegisterValidatedResult(resp);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The result is assigned directly, so a null result leaves Types null rather than
            // empty; ConfigureAwait(true) resumes on the captured context before the assignment.
            var data = await _mediator.Send(new GetSystemControlTypesQuery(), cancellationToken).ConfigureAwait(true);
            Types = data;
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            //Intentionally left blank
            return Task.FromResult(true);
        }

        /// <summary>
        /// A new SystemControlDto is built from the Type field on every read.
        /// </summary>
        internal SystemControlDto SystemControlData {
            get {
                return new SystemControlDto {
                    Type = Type
                };
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The guard runs RemoveValidables at most once; base.Dispose still runs on each call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    RemoveValidables(Type);
                }

                _isDisposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }
    }
}
