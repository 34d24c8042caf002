/*
 * Code-behind for this header view; the constructor only builds the XAML-defined elements through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.Core.Common;
using ISFS.Core;

namespace NorreRo.Core.Views
{
    public partial class EquipmentHeaderView
    {
        public EquipmentHeaderView()
        {
            InitializeComponent();
        }
    }
}
