/*
 * When the Options selector changes its selection while it holds focus itself, keyboard focus
 * moves onto the selected item. The handler is attached after InitializeComponent, which creates
 * Options.
 */
using System.Windows.Controls;

namespace NorreRo.Usp.Views
{
    /// <summary>
    /// Interaction logic for DecisionContentView.xaml
    /// </summary>
    public partial class DecisionContentView : UserControl
    {
        public DecisionContentView()
        {
            InitializeComponent();

            Options.SelectionChanged += OptionsOnSelectionChanged;
        }

        private void OptionsOnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // A selection made while focus is elsewhere, or a cleared selection (index -1), leaves
            // focus where it is.
            if (Options.Items != null && Options.Items.Count > 0 && Options.IsFocused && Options.SelectedIndex >= 0)
            {
                var selectedItem = Options.Items[Options.SelectedIndex] as System.Windows.FrameworkElement;

                if (selectedItem != null)
                {
                    selectedItem.Focus();
                }
            }
        }
    }
}
