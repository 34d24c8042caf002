using NorreRo.Core.ViewModels;
using SnowFlakes;
using SnowFlakes.Resources;
using SnowFlakes.Shared;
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
            // InitializeComponent must run first, since named XAML elements exist only afterwards.
            InitializeComponent();
        }
    }
}
