/*
 * WPF user control code-behind; the constructor builds the markup-defined layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NorreRo.CommonUi;

namespace NorreRo.AWICC.Screens.Progress.View
{
  public partial class ProgressView : UserControl
  {
    public ProgressView()
    {
      // Named elements from the markup are null until this call runs.
      this.InitializeComponent();
    }
  }
}
