using System;
using System.Windows;
using System.Windows.Controls;
using NorreRo.Engine.ViewModels;

namespace NorreRo.TCC.Screens.FinalScreen.Views
{
    public partial class NullableDatePicker : UserControl
    {
        /// <summary>
        /// Label and SelectedDate both default to null until they are set or bound.
        /// </summary>
        public NullableDatePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The label property
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(NullableDatePicker), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get
            {
                return (string)GetValue(LabelProperty);
            }
            set
            {
                SetValue(LabelProperty, value);
            }
        }

        /// <summary>
        /// The value property
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(SelectedDate), typeof(ViewModelPropertyEx<DateTime?>), typeof(NullableDatePicker), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public ViewModelPropertyEx<DateTime?> SelectedDate
        {
            // Holds the view-model wrapper object itself, not a bare date, and is registered under
            // the name SelectedDate.
            get
            {
                return (ViewModelPropertyEx<DateTime?>)GetValue(ValueProperty);
            }
            // Bindings and styles can set the value without calling this setter, so add no logic
            // here.
            set
            {
                SetValue(ValueProperty, value);
            }
        }
    }
}
