namespace M4.DataServer
{

    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/CommonObjects", Name = "Bar")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Bar : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject
    {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CloseField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double HighField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double LowField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double OpenField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double VolumeField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        public Bar()
        {
        }

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Close
        {
            get
            {
                return this.CloseField;
            }
            set
            {
                if ((this.CloseField.Equals(value) != true))
                {
                    this.CloseField = value;
                    this.RaisePropertyChanged("Close");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Date
        {
            get
            {
                return this.DateField;
            }
            set
            {
                if ((this.DateField.Equals(value) != true))
                {
                    this.DateField = value;
                    this.RaisePropertyChanged("Date");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double High
        {
            get
            {
                return this.HighField;
            }
            set
            {
                if ((this.HighField.Equals(value) != true))
                {
                    this.HighField = value;
                    this.RaisePropertyChanged("High");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Low
        {
            get
            {
                return this.LowField;
            }
            set
            {
                if ((this.LowField.Equals(value) != true))
                {
                    this.LowField = value;
                    this.RaisePropertyChanged("Low");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Open
        {
            get
            {
                return this.OpenField;
            }
            set
            {
                if ((this.OpenField.Equals(value) != true))
                {
                    this.OpenField = value;
                    this.RaisePropertyChanged("Open");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Volume
        {
            get
            {
                return this.VolumeField;
            }
            set
            {
                if ((this.VolumeField.Equals(value) != true))
                {
                    this.VolumeField = value;
                    this.RaisePropertyChanged("Volume");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler HandlerIn;
                do
                {
                    HandlerIn = PropertyChangedHandler;
                    PropertyChangedHandler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(HandlerIn, value))), HandlerIn);
                }
                while ((object.ReferenceEquals(PropertyChangedHandler, HandlerIn) != true));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler HandlerIn;
                do
                {
                    HandlerIn = PropertyChangedHandler;
                    PropertyChangedHandler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(HandlerIn, value))), HandlerIn);
                }
                while ((object.ReferenceEquals(PropertyChangedHandler, HandlerIn) != true));
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
