namespace PRIDALOR.LIB
{
    using System;
    using System.Windows.Input;

  /// <summary>
  /// Kommando, das an die übergebenen Delegates weiterleitet; CanExecute wird über den WPF CommandManager neu abgefragt
  /// </summary>
  public class RelayCommand : ICommand
  {
    private readonly Action<object> d_execute;
    private readonly Predicate<object> d_canExecute;

    public event EventHandler CanExecuteChanged
    {
      // Handlers are re-queried whenever WPF's CommandManager suggests it. There is no method to
      // raise the event by hand.
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
      d_execute = execute;
      d_canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
      // A null predicate means the command can always execute.
      return d_canExecute == null || d_canExecute(parameter);
    }

    public void Execute(object parameter)
    {
      // A null execute delegate is accepted by the constructor and throws only here.
      d_execute(parameter);
    }
  }
}
