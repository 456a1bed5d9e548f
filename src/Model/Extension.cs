/*
 * An extension number with a selection flag that raises PropertyChanged when set, so bindings see
 * the change; ToString gives the bare number.
 */
using System.ComponentModel;

namespace Telegreeting.Model
{
    /// <summary>
    /// An extension number, and whether the voice is meant for it
    /// </summary>
    public class Extension : INotifyPropertyChanged
    {
        private bool flag;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Number { get; set; }

        public bool Flag
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
                // Raised on every set, even when the value does not change; Number raises nothing.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Flag"));
            }
        }

        public override string ToString()
        {
            return Number;
        }
    }
}
