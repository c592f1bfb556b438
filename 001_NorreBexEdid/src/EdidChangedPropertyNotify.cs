using System.ComponentModel;

namespace NorreBex.Edid
{
    /// <summary>
    /// Base of every EDID view that reports its edits. Callers pass whether the stored value really
    /// changed, and only a real change is raised.
    /// </summary>
    public class EdidChangedPropertyNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name, bool changed = true)
        {
            if (changed)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
