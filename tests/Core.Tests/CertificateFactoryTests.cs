using System;
using System.Reflection;
using System.Xml;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace Core.Tests
{
    public class CertificateFactoryTests
    {
        public class SavedCertificate : Certificate
        {
            public override void LoadDsmDevice(Device device, bool overwriteCertificateData) { }

            public override XmlDocument Serialize()
            {
                var document = new XmlDocument();
                using (var writer = document.CreateNavigator().AppendChild())
                    new System.Xml.Serialization.XmlSerializer(GetType()).Serialize(writer, this);
                return document;
            }
        }

        /// <summary> The program's bootstrap over one container (Startup's registers the locator once per process). </summary>
        private sealed class Host : IBootstrap
        {
            public IWindsorContainer WindsorContainer { get; set; }
            public void Register(object instance) => WindsorContainer.Register(Component.For(instance.GetType()).Instance(instance));
            public void TryRegisterWithInterfaces(object instance, bool overwriteExisting = true, string overwriteComponentName = null) => throw new NotSupportedException();
            public T Resolve<T>() => WindsorContainer.Resolve<T>();
            public void Resolve<T>(T instance) => throw new NotSupportedException();
            public T TryResolve<T>() where T : class => WindsorContainer.Kernel.HasComponent(typeof(T)) ? Resolve<T>() : null;
            public object Resolve(Type type) => WindsorContainer.Resolve(type);
            public void Release(object instance) => WindsorContainer.Release(instance);
            public void InstallFrom(Assembly assembly) { }
            public void Dispose() => WindsorContainer.Dispose();
        }

        /// <summary>
        /// A resumed certificate is registered by the factory; a second one of its type read in the same run (FLV's
        /// import from a repair certificate) neither throws nor takes the open certificate's place.
        /// </summary>
        [Fact]
        public void A_second_certificate_of_a_type_read_in_one_run_leaves_the_resumed_one_registered()
        {
            using var container = new WindsorContainer();
            if (MiracalServiceLocator.Bootstrap == null) MiracalServiceLocator.Init(new Host());
            ((Host)MiracalServiceLocator.Bootstrap).WindsorContainer = container;
            var factory = new DefaultCertificateFactory();

            var resumed = factory.Deserialize(new SavedCertificate { CertificateId = "C-1" }.Serialize(), typeof(SavedCertificate));
            var imported = factory.Deserialize(new SavedCertificate { CertificateId = "C-2" }.Serialize(), typeof(SavedCertificate));

            Assert.Equal("C-2", ((SavedCertificate)imported).CertificateId);
            Assert.Same(resumed, container.Resolve<ICertificate>());
        }
    }
}
