/*
 * Base for view models: raises PropertyChanged through OnPropertyChanged, doing nothing when no
 * handler is attached, and carries a settable DocIsDirty flag.
 */
namespace PRIDALOR.LIB
{
    using System.ComponentModel;

  /// <summary>
  /// Basis der ViewModels: PropertyChanged-Benachrichtigung, Dokument-geändert-Merker
  /// </summary>
  public abstract class ViewModelBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public bool DocIsDirty { get; set; }

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
