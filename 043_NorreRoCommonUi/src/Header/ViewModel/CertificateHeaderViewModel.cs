using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Header.ViewModel
{
	/// <summary>
	/// The wizard's default header: the content model a module hands in (device and certificate
	/// details) and the title of the screen being shown.
	/// </summary>
	public class CertificateHeaderViewModel : IHeaderModel, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public IInitializable Content { get; private set; }

		public IChangeableString ContentTitle { get; private set; }

		public void SetContent(IInitializable content)
		{
			Content = content;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Content)));
		}

		public void SetContentTitle(IChangeableString title)
		{
			ContentTitle = title;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ContentTitle)));
		}

		public Task InitializeContent(CancellationToken cancellationToken)
		{
			return Content?.Initialize(cancellationToken) ?? Task.CompletedTask;
		}

		public void Dispose()
		{
			(Content as IDisposable)?.Dispose();
			Content = null;
		}
	}
}
