/*
 * Handles a TestLoadCalibrationDeleted notification by loading the model from the first storage
 * resolver registered for AwiccCertificate, removing test load calibrations whose setup ArticleId
 * matches the notification, and saving the model back. Nothing is read or written when no resolver
 * is registered or the model has no TestExecution.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events;
using PRIRONOR.Certificates.AWICC.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Infrastructure;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.TestLoadCalibration;

public sealed record TestLoadCalibrationDeletedHandler : 
	INotificationHandler<TestLoadCalibrationDeleted>
{
	private readonly IStorageRegistry _storageRegistry;

	public TestLoadCalibrationDeletedHandler(IStorageRegistry storageRegistry) =>
		_storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));

	/// <summary>
	/// The filter Tap runs before resolver.Set, so the model is saved with the matching
	/// calibrations already gone.
	/// </summary>
	public async Task Handle(TestLoadCalibrationDeleted notification, CancellationToken cancellationToken) => 
		await ValidationStateBuilder
			.Pure(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>().FirstOrDefault())
			.CheckIf(
				resolver => resolver is not null,
				resolver => 
					resolver
					.Get(cancellationToken)
					.PureAsync()
					.CheckIf(
						model => model.TestExecution is not null,
						model =>
							ValidationStateBuilder
							.Pure()
							.Tap(() =>
							{
								// A null list stays null. Where is deferred, so the comparison
								// with ArticleId runs whenever the stored sequence is enumerated.
								model.TestExecution.TestLoadCalibration = model.TestExecution.TestLoadCalibration?
									.Where(c =>
										c.Setup.ArticleId != notification.ArticleId);
							})
							.Tap(() => resolver.Set(model, cancellationToken))))
			.ConfigureAwait(false);
}
