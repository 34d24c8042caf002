/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * content declared in XAML.
 */
using NorreRo.Core.ViewModels;
using System.Windows.Controls;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// Interaction logic for QuestionsAndAnswersView.xaml
    /// </summary>
    public partial class QuestionsAndAnswersView : UserControl
    {
        public QuestionsAndAnswersView()
        {
            InitializeComponent();
        }
    }
}
