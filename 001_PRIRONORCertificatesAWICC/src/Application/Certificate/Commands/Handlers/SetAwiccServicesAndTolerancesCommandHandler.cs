/*
 * Replaces the services and tolerances of the AWICC model in response to a command. Inside one
 * unit of work it loads the model and gives it a new value built from the request's services,
 * standard tolerance and custom-tolerance flag. It then publishes a change event and only after
 * that accepts the changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.Domain;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Handlers
{
   public class
      SetAwiccServicesAndTolerancesCommandHandler : AsyncRequestHandler<SetAwiccServicesAndTolerancesCommand>
   {
      private readonly IUoWManager _uowManager;
      private readonly IAwiccRepository _awiccRepository;
      private readonly IMediator _mediator;

      public SetAwiccServicesAndTolerancesCommandHandler(IUoWManager uowManager,
         IAwiccRepository awiccRepository,
         IMediator mediator)
      {
         _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
         _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
         _mediator =  mediator ?? throw new ArgumentNullException(nameof(mediator));
      }

      /// <summary>
      /// A null request throws before any unit of work is created, so nothing is loaded or changed.
      /// </summary>
      protected override async Task Handle(SetAwiccServicesAndTolerancesCommand request,
         CancellationToken cancellationToken)
      {
         if (request == null)
         {
            throw new ArgumentNullException(nameof(request));
         }

         using (var uow = _uowManager.CreateUnitOfWork())
         {
            var awicc = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);

            awicc
               .SetServicesAndTolerances(new AwiccServicesAndTolerances(request.Services,
                  request.StandardTolerance,
                  request.UseCustomTolerance));

            // The event is filled from the model after the setter has run, not from the request.
            // It is published before AcceptChanges, so an exception from any handler means the
            // changes are never accepted.
            await _mediator.Publish(new AwiccServicesAndTolerancesChangedEvent
               {
                  Services = awicc.ServicesAndTolerances.Services,
                  StandardTolerance = awicc.ServicesAndTolerances.StandardTolerance,
                  UseCustomTolerance = awicc.ServicesAndTolerances.UseCustomTolerance
               },
               cancellationToken).ConfigureAwait(true);

            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
         }
      }

   }

}
