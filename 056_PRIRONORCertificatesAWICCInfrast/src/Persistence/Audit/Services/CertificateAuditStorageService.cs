/*
 * Keeps AwiccCertificate audit records in step across every storage resolver held in the shared
 * storage registry. RegisterAudit, or RegisterExistingAudit for a certificate file already on
 * disk, adds a resolver to the registry. UpdateCertificateAudit then stamps each registered record
 * with provider, code and time, and CompleteCertificateAudit stamps the completion time. Both read
 * the record, start an empty one if none is stored, change fields and write it back, running all
 * resolvers at once, so registration must come first for the updates to reach anything.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services
{
	public class CertificateAuditStorageService : ICertificateAuditStorageService
	{
		/// <summary>
		/// Appended to the certificate Id to name a new audit's storage, e.g. Id "42" gives
		/// "42_Audit".
		/// </summary>
		private const string fileSuffix = "_Audit";
		private readonly IModelStorageResolverFactory _modelStorageResolverFactory;
		private readonly IStorageRegistry _storageRegistry;

		public CertificateAuditStorageService(IStorageRegistry storageRegistry, IModelStorageResolverFactory modelStorageResolverFactory)
		{
			_storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
			_modelStorageResolverFactory = modelStorageResolverFactory ?? throw new ArgumentNullException(nameof(modelStorageResolverFactory));
		}

		public async Task UpdateCertificateAudit(InitialCertificate certificateData, CancellationToken cancellationToken)
		{
			if (certificateData == null)
			{
				throw new ArgumentNullException(nameof(certificateData));
			}

			// Starts one DoUpdateStorage task per registered resolver and waits for all of them,
			// so a failure in any of them surfaces here; with no registered resolvers it completes
			// without writing anything.
			await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(resolver =>
			{
				return DoUpdateStorage(certificateData, resolver, cancellationToken);
			})).ConfigureAwait(false);
		}

		private static async Task DoUpdateStorage(InitialCertificate certificateData, IModelStorageResolver<AwiccCertificate> storageResolver, CancellationToken cancellationToken)
		{
			if (certificateData == null)
			{
				throw new ArgumentNullException(nameof(certificateData));
			}
			if (storageResolver == null)
			{
				throw new ArgumentNullException(nameof(storageResolver));
			}

			// A missing record is replaced by a new one so the first update through a fresh
			// resolver still stores a full record.
			AwiccCertificate cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
			if (cert == null)
			{
				cert = new AwiccCertificate();
			}

			cert.ServiceProvider = certificateData.ServiceProvider;
			cert.Code = certificateData.CertificateCode;
			// Each call overwrites Created with the current local time, so it holds the time of
			// the latest update.
			cert.Created = DateTime.Now;

			await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
		}

		public async Task RegisterAudit(InitialCertificate certificateData, CancellationToken cancellationToken)
		{
			if (certificateData == null)
			{
				throw new ArgumentNullException(nameof(certificateData));
			}

			var oldStorages = _storageRegistry.GetRegisteredResolvers<AwiccCertificate>();
			foreach (var oldStorage in oldStorages)
			{
				// Any registered audit whose stored code equals the incoming code is deleted and
				// unregistered, so registering a code again replaces its earlier audit instead of
				// adding a second one.
				if (oldStorage.GetCertificateCode(cancellationToken).GetAwaiter().GetResult() == certificateData.CertificateCode)
				{
					await oldStorage.Delete(cancellationToken).ConfigureAwait(false);
					_storageRegistry.UnregisterStorage(oldStorage);
				}
			}

			// Creates the resolver named Id + "_Audit", seeded with an empty AwiccCertificate, and
			// registers it so later update and complete calls reach it.
			var newStorageResolver = await _modelStorageResolverFactory.CreateResolver<AwiccCertificate>(certificateData.Id + fileSuffix, certificateData.CertificateCode, new AwiccCertificate(), cancellationToken).ConfigureAwait(false);
			_storageRegistry.RegisterStorage(newStorageResolver);
		}

		public async Task CompleteCertificateAudit(CancellationToken cancellationToken)
		{
			await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(async storage =>
			{
				if (storage == null)
				{
					throw new ArgumentNullException(nameof(storage));
				}

				AwiccCertificate cert = await storage.Get(cancellationToken).ConfigureAwait(false);
				if (cert == null)
				{
					cert = new AwiccCertificate();
				}

				// Only Completed changes; every other field keeps its stored value.
				cert.Completed = DateTime.Now;

				await storage.Set(cert, cancellationToken).ConfigureAwait(false);
			})).ConfigureAwait(false);
		}

		public async Task RegisterExistingAudit(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken)
		{
			try
			{
				if (filePath == null)
				{
					throw new ArgumentNullException(nameof(filePath));
				}

				// Here the third argument is a path, not a seed model: "cert.json" becomes
				// "cert_Audit.json", and Replace swaps every ".json" in the path, not just the
				// extension.
				var newStorageResolver = await _modelStorageResolverFactory.CreateResolver<AwiccCertificate>(
					certificateId,
					certificateCode,
					filePath.Replace(".json", "_Audit.json") ?? "",
					cancellationToken).ConfigureAwait(false);

				_storageRegistry.RegisterStorage(newStorageResolver);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
