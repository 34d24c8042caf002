/*
 * Popup window that loads its XAML layout and closes itself when ScreenEventManager raises
 * PopupClose; the close duration argument is not read.
 */
using System;
using System.Windows;
using NorreRo.Core.Common;

namespace NorreRo.Core
{
    using Common;

    public partial class PopupWindow
    {
        #region Constructors

        public PopupWindow()
        {

            InitializeComponent();
            ScreenEventManager.PopupClose += PopupClose;
        }

        #endregion

        #region Event Handlers

        void PopupClose(TimeSpan popupDurationtime)
        {
            // Unsubscribing first keeps the static event from holding this closed window or
            // calling Close on it again.
            ScreenEventManager.PopupClose -= PopupClose;
            Close();
        }

        #endregion


    }
}
