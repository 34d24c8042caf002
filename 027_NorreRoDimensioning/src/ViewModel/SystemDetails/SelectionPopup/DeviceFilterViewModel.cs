namespace NorreRo.Dimensioning.ViewModel.SystemDetails.SelectionPopup
{
    using PRIRONOR.Certificates.Common.Utils;

    /// <summary>
    /// device filter view model
    /// </summary>
    public class DeviceFilterViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// asset number
        /// </summary>
        private string assetNumber;

        /// <summary>
        /// building
        /// </summary>
        private string building;

        /// <summary>
        /// customer loction number
        /// </summary>
        private string customerLocationNumber;

        /// <summary>
        /// customer name
        /// </summary>
        private string customerName;

        /// <summary>
        /// gets or sets the floor
        /// </summary>
        private string floor;

        /// <summary>
        /// instrument type (from is solution)
        /// </summary>
        private string instrumentType;

        /// <summary>
        /// model
        /// </summary>
        private string model;

        /// <summary>
        /// room
        /// </summary>
        private string room;

        /// <summary>
        /// serial number
        /// </summary>
        private string serialNumber;

        /// <summary>
        /// Gets or sets a value indicating whether property change notifications are suppressed.
        /// </summary>
        /// <value>
        /// <c>true</c> if notifications are suppressed; otherwise, <c>false</c>.
        /// </value>
        private bool stopPropertyChangePropagation;

        /// <summary>
        /// system name
        /// </summary>
        private string systemName;

        /// <summary>
        /// Gets or sets the asset number.
        /// </summary>
        /// <value>
        /// The asset number.
        /// </value>
        public string AssetNumber
        {
            // The getter just returns the backing field. The same pattern is used by every filter
            // property below.
            get
            {
                return this.assetNumber;
            }

            set
            {
                this.assetNumber = value;
                // Field setters never compare the old and new value. Assigning the same value
                // still raises a notification unless Clear is running.
                if (!this.stopPropertyChangePropagation)
                this.RaisePropertyChanged("AssetNumber");
            }
        }

        /// <summary>
        /// Gets or sets the building.
        /// </summary>
        /// <value>
        /// The building.
        /// </value>
        public string Building
        {
            get
            {
                return this.building;
            }

            set
            {
                this.building = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("Building");
            }
        }

        /// <summary>
        /// Gets or sets the customer location number.
        /// </summary>
        /// <value>
        /// The customer location number.
        /// </value>
        public string CustomerLocationNumber
        {
            get
            {
                return this.customerLocationNumber;
            }

            set
            {
                this.customerLocationNumber = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("CustomerLocationNumber");
            }
        }

        /// <summary>
        /// Gets or sets the name of the customer.
        /// </summary>
        /// <value>
        /// The name of the customer.
        /// </value>
        public string CustomerName
        {
            get
            {
                return this.customerName;
            }

            set
            {
                this.customerName = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("CustomerName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [filter cleared].
        /// </summary>
        /// <value>
        /// <c>true</c> if [filter cleared]; otherwise, <c>false</c>.
        /// </value>
        public bool FilterCleared { get; private set; }
        
        /// <summary>
        /// Gets or sets the floor.
        /// </summary>
        /// <value>
        /// The floor.
        /// </value>
        public string Floor
        {
            get
            {
                return this.floor;
            }

            set
            {
                this.floor = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("Floor");
            }
        }

        /// <summary>
        /// Gets or sets the type of the instrument.
        /// </summary>
        /// <value>
        /// The type of the instrument.
        /// </value>
        public string InstrumentType
        {
            get
            {
                return this.instrumentType;
            }

            set
            {
                this.instrumentType = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("InstrumentType");
            }
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model
        {
            get
            {
                return this.model;
            }

            set
            {
                this.model = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("Model");
            }
        }

        /// <summary>
        /// Gets or sets the room.
        /// </summary>
        /// <value>
        /// The room.
        /// </value>
        public string Room
        {
            get
            {
                return this.room;
            }

            set
            {
                this.room = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("Room");
            }
        }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }

            set
            {
                this.serialNumber = value;
                if (!this.stopPropertyChangePropagation)
                    this.RaisePropertyChanged("SerialNumber");
            }
        }

        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>
        /// The name of the system.
        /// </value>
        public string SystemName
        {
            get { return this.systemName; }

            set
            {
                this.systemName = value;
                if (!this.stopPropertyChangePropagation) this.RaisePropertyChanged("SystemName");
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Suppress the per-property notifications while the filter fields are reset, so
            // listeners do not react once for each of the ten fields being cleared.
            this.stopPropertyChangePropagation = true;
            // The fields are set to null, not to an empty string. Filter code reading them has to
            // accept null.
            this.SerialNumber = null;
            this.Model = null;
            this.CustomerLocationNumber = null;
            this.CustomerName = null;
            this.InstrumentType = null;
            this.AssetNumber = null;
            this.Building = null;
            this.Floor = null;
            this.Room = null;
            this.SystemName = null;
            // Propagation must be turned back on before FilterCleared is raised. If an exception
            // is thrown by a setter before this line, the flag would stay true and all later edits
            // would stay silent.
            this.stopPropertyChangePropagation = false;
            // One FilterCleared notification replaces the ten suppressed ones. Listeners should
            // re-read the filter fields when it arrives, because no individual change was
            // announced.
            this.FilterCleared = true;
            this.RaisePropertyChanged(() => this.FilterCleared);
            // FilterCleared is true only while the notification above is being raised. Afterwards
            // it is back to false, so a listener that reads it later will never see true.
            this.FilterCleared = false;
        }
    }
}
