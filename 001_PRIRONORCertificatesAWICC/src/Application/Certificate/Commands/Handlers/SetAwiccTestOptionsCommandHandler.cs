/*
 * Applies a command's test options to the AWICC model. Inside one unit of work it loads the model
 * and sets its certificate stages and uncertainty-in-use flag from the request. It then publishes
 * a change event carrying the model's new values and only after that accepts the changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Handlers
{
   public class SetAwiccTestOptionsCommandHandler : AsyncRequestHandler<SetAwiccTestOptionsCommand>
   {
      private readonly IUoWManager _uowManager;
      private readonly IMediator _mediator;
      private readonly IAwiccRepository _awiccRepository;

      public SetAwiccTestOptionsCommandHandler(IUoWManager uowManager,
         IMediator mediator,
         IAwiccRepository awiccRepository)
      {
         _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
         _mediator =  mediator ?? throw new ArgumentNullException(nameof(mediator));
         _awiccRepository = awiccRepository;
      }

      protected override async Task Handle(SetAwiccTestOptionsCommand request,
         CancellationToken cancellationToken)
      {
         if (request == null)
         {
            throw new ArgumentNullException(nameof(request));
         }

         using (var uow = _uowManager.CreateUnitOfWork())
         {
            var awicc = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);

            // Both properties are assigned before publishing, because the event reads them back
            // from the model and so carries the new values.
            awicc.CertificateStages = request.Stages;
            awicc.IncludeUncertaintyInUse = request.IncludeUncertaintyInUse;
            await _mediator.Publish(new AwiccTestOptionsChangedEvent
               {
                  Stages = awicc.CertificateStages,
                  IncludeUncertaintyInUse = awicc.IncludeUncertaintyInUse
               },
               cancellationToken).ConfigureAwait(true);

            // This runs only after the publish completes; an exception from publishing means this
            // call is never reached.
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
         }
      }
   }
}
