/*
 * Backs a dialog for picking one count date. CountDate starts at the time the view model is
 * created. OK writes that date to the CountTime of the parent's PhysicalInventoryCountCollection
 * rows and then closes. Cancel only closes. Closing is signalled by raising RequestClose, so the
 * owning view must subscribe to it to dismiss the dialog.
 */
using System;
using System.Windows.Input;
using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Commands;
using MELDADEX.Store.Core.EntityFramework.Extensions;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory
{
  public class CountDateViewModel:BaseViewModel
  {
    #region Private Members

    private PhysicalInventoryCountViewModel physicalInventoryCountViewModel;
    private DateTime countDate = System.DateTime.Now;
    private RelayCommand okCommand;
    private RelayCommand cancelCommand;

    #endregion

    #region Constructors
    public CountDateViewModel(PhysicalInventoryCountViewModel physicalInventoryCountViewModel)
    {
      this.physicalInventoryCountViewModel = physicalInventoryCountViewModel;
    }
    #endregion


    #region Public Events
    /// <summary>
    /// Both OK and Cancel raise this with EventArgs.Empty, so a subscriber cannot tell from the
    /// event which button closed the dialog.
    /// </summary>
    public event EventHandler<object> RequestClose;
    #endregion

    #region Public Properties

    public DateTime CountDate
    {
      get
      {
        return countDate;
      }
      set
      {
        countDate = value;
        NotifyPropertyChanged("CountDate");
      }
    }
    #endregion


    #region Commands

    public ICommand OkCommand
    {
      get
      {
        if (this.okCommand == null)
        {
          this.okCommand = new RelayCommand(this.ExecuteOkCommand);
        }
        return this.okCommand;
      }
    }

    private void ExecuteOkCommand(object parameter)
    {
      // Sets every row's CountTime to the chosen date through the Each extension, then reuses the
      // cancel path to raise RequestClose.
      physicalInventoryCountViewModel.PhysicalInventoryCountCollection.Each(x => x.CountTime = CountDate);
        this.ExecuteCancelCommand();
      
    }

    public ICommand CancelCommand
    {
      get
      {
        if (this.cancelCommand == null)
        {
          this.cancelCommand = new RelayCommand(this.ExecuteCancelCommand);
        }
        return this.cancelCommand;
      }
    }

    private void ExecuteCancelCommand(object parameter = null)
    {
      var handler = this.RequestClose;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }

    }
    #endregion
  }
}
