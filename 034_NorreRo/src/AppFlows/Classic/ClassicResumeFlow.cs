/*
 * Resumes a suspended certificate in the classic flow. CreateModel reads certificates.xml, picks a
 * certificate by code, initializes the language with that certificate's code, and loads the queued
 * document through the ARM service. These, with callbacks for registering root resources and
 * swapping the window's model, form the new CertificateNavigation.Current, which is then resumed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;
using NorreRo.Args;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Engine.Modules;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Contracts.Common;
using Castle.Windsor;

namespace NorreRo.AppFlows.Classic
{
  public class ClassicResumeFlow : ClassicFlow
  {
    /// <summary>
    /// LoadXml compares against this ignoring case, so "SUSPENDED" or "suspended" also counts as
    /// resumable.
    /// </summary>
    public const string StatusSuspended = "Suspended";

    private readonly ResumeCertificateArgs _args;
    private readonly ISerializerFactory _serializerFactory;
    private readonly Device _armDevice;
    private readonly ICmcDataProvider _cmcDataProvider;
    private readonly IArmService _armService;
    private readonly IRootAppResourcesManager _resourcesManager;

    public ClassicResumeFlow(
      ResumeCertificateArgs args,
      ISerializerFactory serializerFactory,
      Device armDevice,
      ICmcDataProvider cmcDataProvider,
      IArmService serviceClientFactory,
      IRootAppResourcesManager resourcesManager,
      IWindsorContainer windsorContainer)
      : base(resourcesManager, windsorContainer)
    {
      _args = args;
      _serializerFactory = serializerFactory;
      _armDevice = armDevice;
      _cmcDataProvider = cmcDataProvider;
      _armService = serviceClientFactory;
      _resourcesManager = resourcesManager;
    }

    protected override MiraCalBaseViewModel CreateModel(ILanguageInstance languageInstance, Window hostWindow)
    {
      Certificates certificates;
      using (var serializer = _serializerFactory.CreateSerializerFor<Certificates>())
      using (var certificateFileSr = new System.IO.StreamReader("certificates.xml"))
      {
        certificates = serializer.Deserialize(certificateFileSr);

        // With a code, the first certificate whose AccectableCodes holds it, ignoring case, wins;
        // for example, code "ab" matches an entry listing "AB". With no code, First takes the
        // first item and throws InvalidOperationException if the list is empty.
        var certificate = !string.IsNullOrEmpty(_args.CertificateCode) ? certificates.Items.FirstOrDefault(x => x.AccectableCodes.Contains(_args.CertificateCode, StringComparison.InvariantCultureIgnoreCase)) : certificates.Items.First();

        if (certificate == null)
          throw new DisplayableException("CertificateNotFound", null);

        languageInstance.Initialize(certificate.Code);

        var queueDocument = LoadXml(_args.QueueId);

        CertificateNavigation.Current = new CertificateNavigation(
          true,
          certificate,
          _args.CertificateCode,
          _args.ServiceProviderNumber,
          _args.AssignmentContactData,
          _armDevice,
          queueDocument,
          (res) => _resourcesManager.AddRootAppResource(res),
          (vm) =>
          {
            var mainContext = hostWindow.DataContext as MainContext;
            if (mainContext != null)
              mainContext.Model = vm;
          },
          _args.ServiceOrder,
          _args.AssignmentId,
          _cmcDataProvider);

        CertificateNavigation.Current.ResumeCertificate();

        // The view model reaches the window only through the callback above, which sets
        // MainContext.Model when the host's DataContext is a MainContext, so no model is returned
        // here.
        return null;
      }
    }

    private XmlDocument LoadXml(int queueId)
    {
      var serviceQueue = _armService.GetServiceDocumentQueue(queueId);

      if (serviceQueue == null)
        throw new DisplayableException("CertificateDoesNotExist", null);

      if (!serviceQueue.Status.Equals(StatusSuspended, StringComparison.InvariantCultureIgnoreCase))
        throw new DisplayableException("CertificateNotResumable", null);

      var xmlDocument = new XmlDocument();
      // Clearing the resolver stops Load from fetching external DTDs or entities referenced by the
      // queued file.
      xmlDocument.XmlResolver = null;

      xmlDocument.Load(serviceQueue.FilePath);

      return xmlDocument;
    }
  }
}
