/*
 * Opens the settings screen in the classic flow. It loads the ViewMap.xaml dictionary from the
 * assembly that holds SettingsViewModel and registers it both as a root app resource and in the
 * host window. It then returns an initialized SettingsViewModel.
 */
using System;
using System.Windows;
using NorreRo.Core.ViewModels;
using NorreRo.Engine.Modules;
using PRIRONOR.Certificates.Common.Utils;
using Castle.Windsor;

namespace NorreRo.AppFlows.Classic
{
  public class SettingsFlow : ClassicFlow
  {
    /// <summary>
    /// nameof yields "Settings", which serves as both the language key and the view model's
    /// argument.
    /// </summary>
    private const string Settings = nameof(Settings);
    private readonly IRootAppResourcesManager _resourcesManager;

    public SettingsFlow(IRootAppResourcesManager resourcesManager, IWindsorContainer windsorContainer) :
      base(resourcesManager, windsorContainer)
    {
      _resourcesManager = resourcesManager;
    }

    protected override MiraCalBaseViewModel CreateModel(ILanguageInstance languageInstance, Window hostWindow)
    {
      var assemblyName = typeof(SettingsViewModel).Assembly.GetName().Name;
      var resourceDictionary = new ResourceDictionary
      {
        Source = new Uri("pack://application:,,,/" + assemblyName + ";component/ViewMap.xaml")
      };

      _resourcesManager.AddRootAppResource(resourceDictionary);
      hostWindow.Resources.MergedDictionaries.Add(resourceDictionary);

      languageInstance.Initialize(Settings);

      var settingsViewModel = new SettingsViewModel(Settings);

      settingsViewModel.InitializeViewModel();

      return settingsViewModel;
    }
  }
}
