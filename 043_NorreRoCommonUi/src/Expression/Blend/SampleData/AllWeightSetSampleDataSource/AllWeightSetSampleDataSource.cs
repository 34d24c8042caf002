/*
 * Gives a bindable object that fills itself from a compiled XAML resource, plus an item type with
 * a text property and a boolean property. Both types raise PropertyChanged only when a listener is
 * attached. The Item setters raise it only when the new value differs from the stored one, so
 * assigning the same value sends no notification.
 */
using System.ComponentModel;

namespace Expression.Blend.SampleData.AllWeightSetSampleDataSource
{ 
    public class AllWeightSetSampleDataSource : INotifyPropertyChanged
    { 
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Created at declaration, so it exists before LoadComponent runs and stays non-null if
        /// that load fails.
        /// </summary>
        private ItemCollection _Collection = new ItemCollection();

        public AllWeightSetSampleDataSource()
        {
            try
            {
                // A relative pack URI naming a XAML resource in the NorreRo.CommonUi assembly.
                // LoadComponent applies that markup to this existing instance instead of creating
                // a new object, and the empty catch swallows any exception, so construction always
                // completes.
                System.Uri resourceUri = new System.Uri("/NorreRo.CommonUi;component/SampleData/AllWeightSetSampleDataSource/AllWeightSetSampleDataSource.xaml", System.UriKind.RelativeOrAbsolute);
                System.Windows.Application.LoadComponent(this, resourceUri);
            }
            catch
            {
            }
        }

        public ItemCollection Collection
        {
            get
            {
                return this._Collection;
            }
        }
    }

    public class Item : INotifyPropertyChanged
    {
        private string _Property1 = string.Empty;

        private bool _Property2;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string Property1
        {
            get
            {
                return this._Property1;
            }
            set
            {
                if (this._Property1 != value)
                {
                    this._Property1 = value;
                    this.OnPropertyChanged("Property1");
                }
            }
        }

        public bool Property2
        {
            get
            {
                return this._Property2;
            }
            set
            {
                if (this._Property2 != value)
                {
                    this._Property2 = value;
                    this.OnPropertyChanged("Property2");
                }
            }
        }
    }
}
