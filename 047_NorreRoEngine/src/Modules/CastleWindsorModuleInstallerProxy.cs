/*
 * Loads a certificate module's installers into a Windsor container and resolves its
 * ICertificateWorkflowService, while an AppDomain assembly-resolve hook probes the module folder
 * and the engine's own folder for dependencies the runtime cannot find. InstallAndResolve adds
 * those two folders to the shared path list and subscribes the hook before calling Install, so
 * assemblies pulled in during installer discovery can be found.
 */
namespace NorreRo.Engine.Modules {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Castle.Core.Logging;
    using Castle.MicroKernel.Registration;
    using Castle.Windsor;
    using global::NorreRo.Engine.Workflow;

    public class CastleWindsorModuleInstallerProxy
        : IModuleInstallerProxy {
        private readonly IWindsorContainer _container;
        private readonly List<string> _assemblyPaths = new List<string>();

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public CastleWindsorModuleInstallerProxy(IWindsorContainer container) {
            _container = container;
        }

        public ICertificateWorkflowService InstallAndResolve(string certificateModuleFolder, string certificateRootAssemblyFileName) {
            var assemblyFilter = new AssemblyFilter(certificateModuleFolder, certificateRootAssemblyFileName);
            _assemblyPaths.Add(certificateModuleFolder);
            _assemblyPaths.Add(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            _container.Install(
                Castle.Windsor.Installer.FromAssembly.InDirectory(assemblyFilter));

            return _container.Resolve<ICertificateWorkflowService>();
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            var assemblyName = new AssemblyName(args.Name);

            foreach (var path in _assemblyPaths) {
                var assemblyAdjacentToExe = Path.Combine(path, assemblyName.Name + ".dll");
                if (new FileInfo(assemblyAdjacentToExe).Exists) {
                    return Assembly.LoadFrom(assemblyAdjacentToExe);
                }
            }

            //no need to log debug spam for missing resources (language) handled by WPF runtime.
            if (assemblyName.Name?.EndsWith("resources", System.StringComparison.OrdinalIgnoreCase) != true)
            {
                Logger.Debug($"CastleWindsorModuleInstallerProxy.OnAssemblyResolve :: Could not find {assemblyName}.");
            }

            // Returning null lets the runtime go on and fail the load as it would without this
            // handler.
            return null;
        }
    }
}
