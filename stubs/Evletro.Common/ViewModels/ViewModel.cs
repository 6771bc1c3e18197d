// Stands in for the vendor framework library: the view-model base.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Com.Evletro.Common.ViewModels
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Told by a view model when the user acts on it.</summary>
    public interface ViewModelListener
    {
    }
}
