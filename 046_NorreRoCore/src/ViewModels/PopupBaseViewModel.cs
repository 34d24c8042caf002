/*
 * A base for popup screens that supplies lazily created Cancel and Close commands and no-op hooks
 * for parent errors, messages and certificates. It can also time how long the popup was open.
 * PopupLoaded records the start time, and OnCancelCertificate measures from it, saves the span
 * through Navigation and raises the popup-close event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Core.ViewModels
{
	public abstract class PopupBaseViewModel : MiraCalBaseViewModel
	{
		/// <summary>
		/// This name is used as the screen name when none is passed.
		/// </summary>
		private const string PopupScreenName = "Popup";
		private DelegateCommand _cancelCommand;
		private DelegateCommand _closeCommand;
        private readonly bool _savePopupScreenDuration;

		protected PopupBaseViewModel(string screenName = null) : base(screenName ?? PopupScreenName)
		{
			UpdateTranslations(true);
		}

        protected PopupBaseViewModel(bool savePopupScreenDuration, string screenName = null) : this(screenName)
        {
            _savePopupScreenDuration = savePopupScreenDuration;
        }

		public virtual DelegateCommand CancelCommand
		{
			get
			{
				// The command is created on first read and cached, so bindings keep the same
				// instance.
				return _cancelCommand ?? (_cancelCommand = new DelegateCommand(Cancel));
			}
		}

		public virtual DelegateCommand CloseCommand
		{
			get
			{
				return _closeCommand ?? (_closeCommand = new DelegateCommand(Close, CanClose));
			}
		}

		public bool IsCancelled { get; set; }

        private DateTime _popupStart { get; set; }

		public override bool GetUserAcceptance()
		{
			return true;
		}

		public override bool CanClose()
		{
			return true;
		}

		public override void CancelCertificate(object obj)
		{
		}

		public override void UpdateParentErrors()
		{
		}

		public override void UpdateParentMessages()
		{
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			return Enumerable.Empty<Message>();
		}

		protected override void OnCancelCertificate()
		{
		    // Without timing, the close event carries TimeSpan.Zero. With timing but no earlier
		    // PopupLoaded call, the start is still DateTime.MinValue, so the span runs from that
		    // value to now.
		    TimeSpan popupDuration = TimeSpan.Zero;
            if (_savePopupScreenDuration)
		    {
                popupDuration = DateTime.Now - _popupStart;
                Navigation.SaveCurrentPopup(ScreenName, popupDuration);
		    }
		    ScreenEventManager.RaisePopupClose(popupDuration);
		}

		protected override bool HaveChangesBeenMade()
		{
			return false;
		}

		private void Cancel()
		{
			// The flag is set before Close, so anything run by Close already sees IsCancelled as
			// true.
			IsCancelled = true;
			Close();
		}

	    public virtual void PopupLoaded(object sender, RoutedEventArgs e)
	    {
			if (_savePopupScreenDuration)
		    {
				_popupStart = DateTime.Now;
		    }
	    }
	}
}
