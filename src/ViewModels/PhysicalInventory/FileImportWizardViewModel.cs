/*
 * Drives a paged import wizard. It reads a tab- or comma-delimited count file into
 * DataFileEntryCollection, sorts each line into a status and then applies the lines to the parent
 * PhysicalInventoryCountViewModel. Moving SelectedPageIndex to the options page parses the chosen
 * file once, looks up its item codes through ItemFactory into canImportItemList and marks each
 * line CanUpdate, CanAdd or HaveError. Moving to the preview page tallies those statuses.
 * ImportFileCommand then adds to or replaces matching rows' counted quantities and, in the add-new
 * mode, appends rows for items found by the lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Commands;
using MELDADEX.Store.Core.EntityFramework.Extensions;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory
{
  public class FileImportWizardViewModel : BaseViewModel
  {
    #region Private Properties
    private int selectedPageIndex;
    private readonly string title = "File Import Wizard";
    private readonly string entriesToUpdateImage = "../../Resources/Images/ENTRIES TO UPDATE-16.png";
    private readonly string entriesToAddImage = "../../Resources/Images/ENTRIES TO ADD-16.png";
    private readonly string entriesWithErrorsImage = "../../Resources/Images/ENTRIES WITH ERROR-16.png";
    private int entriesToAdd;
    private int entriesToUpdate;
    private int entriesWithErrors;
    private int totalEntries;
    private string importFile;
    private string selectedImportFile;
    /// <summary>
    /// Set after ReadFile finishes and cleared when a new file is picked, so revisiting the options
    /// page does not reparse the same file or repeat its lookups.
    /// </summary>
    private bool importFileIsRead;
    private bool canExecuteDeleteFile;
    private KeyValuePair<ImportFileType, string> selectedFileType;
    private ObservableCollection<string> importFileCollection;
    private Dictionary<ImportFileType, string> fileTypeDictionary;
    private Dictionary<ItemsUpdateMethod, string> itemsUpdateMethodDictionary;
    private Dictionary<QuantitiesUpdateMethod,string>quantitiesUpdateMethodDictionary;
    
    private PhysicalInventoryCountViewModel physicalInventoryCountViewModel;
    /// <summary>
    /// Holds the items found by code lookups in ReadFile. It is created only in PopulateAllEntity
    /// and only appended to, so it keeps results from every file read by this wizard instance. It
    /// is used both to classify entries and to supply items for new rows.
    /// </summary>
    private List<ItemModel> canImportItemList;

    #endregion

    #region Constructors
    public FileImportWizardViewModel(PhysicalInventoryCountViewModel physicalInventoryCountViewModel)
    {
      this.physicalInventoryCountViewModel = physicalInventoryCountViewModel;
      this.PopulateAllEntity();
    }
    #endregion

    #region Public Properties
    public ObservableCollection<DataFileEntryModel> DataFileEntryCollection { get; set; } = new ObservableCollection<DataFileEntryModel>();
    public string Title
    {
      get
      {
        return title;
      }
    }

    public int SelectedPageIndex
    {
      get
      {
        return selectedPageIndex;
      }

      set
      {
        selectedPageIndex = value;
        // Page work is triggered by navigation: entering the options page parses the file and
        // entering the preview page recounts statuses, so the preview figures reflect the last
        // parse.
        switch ((WizardPage)selectedPageIndex)
        {
          case WizardPage.ImportOptionWizardPage:
            // Skipped when no file is chosen, because ReadFile opens the path held in ImportFile.
            if (!string.IsNullOrEmpty(ImportFile))
            {
              this.ReadFile();
            }
            break;
          case WizardPage.PreviewResultWizardPage:
            this.UpdateEntryCount();
            break;
          case WizardPage.ImportFileWizardPage:
          default:
            break;
        }

        this.NotifyPropertyChanged("SelectedPageIndex");
      }
    }

    public string EntriesToUpdateImage
    {
      get
      {
        return this.entriesToUpdateImage;
      }
    }

    public string EntriesToAddImage
    {
      get
      {
        return this.entriesToAddImage;
      }
    }

    public string EntriesWithErrorsImage
    {
      get
      {
        return this.entriesWithErrorsImage;
      }
    }
    public int EntriesToAdd
    {
      get
      {
        return entriesToAdd;
      }

      set
      {
        entriesToAdd = value;
        this.NotifyPropertyChanged("EntriesToAdd");
      }
    }

    public int EntriesToUpdate
    {
      get
      {
        return entriesToUpdate;
      }

      set
      {
        entriesToUpdate = value;
        this.NotifyPropertyChanged("EntriesToUpdate");
      }
    }

    public int EntriesWithErrors
    {
      get
      {
        return entriesWithErrors;
      }

      set
      {
        entriesWithErrors = value;
        this.NotifyPropertyChanged("EntriesWithErrors");
      }
    }

    public int TotalEntries
    {
      get
      {
        return totalEntries;
      }

      set
      {
        totalEntries = value;
        this.NotifyPropertyChanged("TotalEntries");
      }
    }

    public string ImportFile
    {
      get
      {
        return importFile;
      }

      set
      {
        importFile = value;
        this.NotifyPropertyChanged("ImportFile");
      }
    }

    public string SelectedImportFile
    {
      get
      {
        return selectedImportFile;
      }

      set
      {
        selectedImportFile = value;
        this.NotifyPropertyChanged("SelectedImportFile");
      }
    }

    public KeyValuePair<ImportFileType, string> SelectedFileType
    {
      get
      {
        return selectedFileType;
      }

      set
      {
        selectedFileType = value;
        // The delimiter depends on the file type, so a file and entries chosen under the old type
        // are dropped rather than reparsed with the wrong separator.
        this.ImportFile = string.Empty;
        this.DataFileEntryCollection.Clear();
        this.NotifyPropertyChanged("SelectedFileType");
      }
    }

    public KeyValuePair<ItemsUpdateMethod, string> SelectedItemsUpdateMethod
    {
      get;
      set;
    }

    public KeyValuePair<QuantitiesUpdateMethod, string> SelectedQuantitiesUpdateMethod
    {
      get;
      set;
    }

    public ObservableCollection<string> ImportFileCollection
    {
      get
      {
        if (importFileCollection == null)
        {
          importFileCollection = new ObservableCollection<string>();
        }

        return importFileCollection;
      }

      set
      {
        importFileCollection = value;
        this.NotifyPropertyChanged("ImportFileCollection");
      }
    }

    public Dictionary<ImportFileType, string> FileTypeDictionary
    {
      get
      {
        if (fileTypeDictionary == null)
        {
          // Built on first access. The keys and texts match the default pairs set in
          // PopulateAllEntity, and KeyValuePair compares by value, so those defaults equal these
          // entries.
          fileTypeDictionary = new Dictionary<ImportFileType, string>
          {
            { ImportFileType.TabDelimited, "Tab delimited" },
            { ImportFileType.CommaDelimited, "Comma delimited" }
          };
        }

        return fileTypeDictionary;
      }
    }

    public Dictionary<ItemsUpdateMethod, string> ItemsUpdateMethodDictionary
    {
      get
      {
        if (itemsUpdateMethodDictionary == null)
        {
          itemsUpdateMethodDictionary = new Dictionary<ItemsUpdateMethod, string>
          {
            { ItemsUpdateMethod.UpdateMatchingItemsOnly, "Update matching items only" },
            { ItemsUpdateMethod.UpdateMatchingItemsAndAddNewItems, "Update matching items and add new items" }
          };
        }

        return itemsUpdateMethodDictionary;
      }
    }

    public Dictionary<QuantitiesUpdateMethod, string> QuantitiesUpdateMethodDictionary
    {
      get
      {
        if (quantitiesUpdateMethodDictionary == null)
        {
          quantitiesUpdateMethodDictionary = new Dictionary<QuantitiesUpdateMethod, string>
          {
            { QuantitiesUpdateMethod.AddExistingCounts, "Add existing counts" },
            { QuantitiesUpdateMethod.ReplaceExistingCount, "Replace existing count" }
          };
        }

        return quantitiesUpdateMethodDictionary;
      }
    }
    #endregion

    #region Commands

    private RelayCommand addFileCommand;

    public ICommand AddFileCommand
    {
      get
      {
        if (this.addFileCommand == null)
        {
          this.addFileCommand = new RelayCommand(this.ExecuteAddFileCommand);
        }

        return this.addFileCommand;
      }
    }

    private RelayCommand deleteFileCommand;

    public ICommand DeleteFileCommand
    {
      get
      {
        if (this.deleteFileCommand == null)
        {
          // The can-execute check reads ImportFile, so Delete is enabled only while a file is
          // chosen.
          this.deleteFileCommand = new RelayCommand(this.ExecuteDeleteFileCommand, this.CanExecuteDeleteFile);
        }

        return this.deleteFileCommand;
      }
    }

    private RelayCommand importFileCommand;

    public ICommand ImportFileCommand
    {
      get
      {
        if (this.importFileCommand == null)
        {
          this.importFileCommand = new RelayCommand(this.ExecuteImportFileCommand);
        }

        return this.importFileCommand;
      }
    }
    #endregion
    #region Override methods
    private void PopulateAllEntity()
    {
      // Calls ForceUpdateCached on both factories before any lookup runs in ReadFile.
      ItemFactory.Instance.ForceUpdateCached();
      AliasFactory.Instance.ForceUpdateCached();
      this.canImportItemList = new List<ItemModel>();
      // Assigned through the property, so its setter also clears ImportFile and the entry
      // collection.
      this.SelectedFileType = new KeyValuePair<ImportFileType, string>(ImportFileType.TabDelimited, "Tab delimited");
      this.SelectedItemsUpdateMethod = new KeyValuePair<ItemsUpdateMethod, string>(ItemsUpdateMethod.UpdateMatchingItemsOnly, "Update matching items only");
      this.SelectedQuantitiesUpdateMethod = new KeyValuePair<QuantitiesUpdateMethod, string>(QuantitiesUpdateMethod.AddExistingCounts, "Add existing counts");
      // Replaces the instance made by the property initializer without a change notification; this
      // runs from the constructor, before the view can bind to it.
      this.DataFileEntryCollection = new ObservableCollection<DataFileEntryModel>();

    }
    private void ExecuteAddFileCommand(object parameter)
    {
      var openFileDialog = new OpenFileDialog();
      openFileDialog.Title = "Open";
      // The dialog filter follows the selected type: .txt for tab-delimited and .csv for
      // comma-delimited files.
      switch (this.SelectedFileType.Key)
      {
        case ImportFileType.TabDelimited:
          openFileDialog.Filter = "Text Files(*.txt)|*.txt";
          break;
        case ImportFileType.CommaDelimited:
          openFileDialog.Filter = "CSV Files (*.csv)|*.csv";
          break;
        default:
          break;
      }

      openFileDialog.RestoreDirectory = true;

      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        this.ImportFile = openFileDialog.FileName;
        // A new pick clears the read flag so the next visit to the options page parses this file.
        this.importFileIsRead = false;
      }

    }
    // Determine whether the delete file command can be executed.
    private bool CanExecuteDeleteFile(object parameter)
    {
      // Also stores the result in canExecuteDeleteFile besides returning it.
      this.canExecuteDeleteFile = !string.IsNullOrEmpty(this.ImportFile);
      return this.canExecuteDeleteFile;
    }

    private void ExecuteDeleteFileCommand(object parameter)
    {
      this.ImportFile = string.Empty;
    }
    private void ReadFile()
    {
      // Returns early once the current file has been parsed; only AddFileCommand resets the flag.
      if (this.importFileIsRead)
        return;
      string[] fileText;
      using (var fileStream = new System.IO.StreamReader(this.ImportFile))
      {
        // Splits on both CRLF and LF and drops blank lines, so Line counts only non-empty lines.
        // For example, a file with a blank second line numbers its third line as 2.
        fileText = fileStream.ReadToEnd().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
      }
      // Any file type other than the two handled keeps a space as the separator.
      char delimiter = ' ';
      var status = ImportFileDataEntryStatus.HaveError;
      var line = 0;
      switch (this.SelectedFileType.Key)
      {
        case ImportFileType.TabDelimited:
          delimiter = '\t';
          break;
        case ImportFileType.CommaDelimited:
          delimiter = ',';
          break;
        default:
          break;
      }
      this.DataFileEntryCollection.Clear();

      foreach (var fileEntryText in fileText)
      {
        string itemLookupCode = string.Empty;
        double? qty = null;
        DateTime? countTime = null;
        // Each line starts as CanUpdate; UpdateDataFileEntryCollection may later change it to
        // HaveError or CanAdd.
        status = ImportFileDataEntryStatus.CanUpdate;
        try
        {
          var entryItemText = fileEntryText.Split(new char[] { delimiter });
          // Split always returns at least one element, so the first field is always taken as the
          // item code, even when it is empty.
          itemLookupCode = entryItemText.Length >= 1 ? entryItemText[0] : itemLookupCode;
          qty = entryItemText.Length >= 2 ? Convert.ToDouble(entryItemText[1]) : qty;
          DateTime timeParsed;
          // A missing or unparseable date leaves CountTime null without marking an error; the
          // import then uses the current time.
          if (entryItemText.Length >= 3 && DateTime.TryParse(entryItemText[2], out timeParsed))
          {
            countTime = timeParsed;
          }

        }
        catch
        {
          status = ImportFileDataEntryStatus.HaveError;
        }

        line++;
        this.DataFileEntryCollection.Add(new DataFileEntryModel
        {
          ItemLookupCode = itemLookupCode,
          Line = line,
          CountTime = countTime,
          Quantity = qty,
          Status = status,
          StatusImage = status == ImportFileDataEntryStatus.HaveError ? this.entriesWithErrorsImage : this.entriesToUpdateImage
        });
      }

      // Lookups run for every line, error lines included, and their results feed both the
      // classification and later additions.
      var itemLookupCodes = this.DataFileEntryCollection.Select(x => x.ItemLookupCode);
      this.SearchExistedItems(itemLookupCodes);
      this.UpdateDataFileEntryCollection();
      this.importFileIsRead = true;

    }
    private void UpdateEntryCount()
    {
      // This class sets entries only to these three statuses, so the three counts add up to
      // TotalEntries.
      this.EntriesWithErrors = this.DataFileEntryCollection.Where(x => x.Status == ImportFileDataEntryStatus.HaveError).Count();
      this.EntriesToAdd = this.DataFileEntryCollection.Where(x => x.Status == ImportFileDataEntryStatus.CanAdd).Count();
      this.EntriesToUpdate = this.DataFileEntryCollection.Where(x => x.Status == ImportFileDataEntryStatus.CanUpdate).Count();
      this.TotalEntries = this.DataFileEntryCollection.Count;
    }

    private void ExecuteImportFileCommand(object parameter = null)
    {
      foreach (var entry in this.DataFileEntryCollection)
      {
        // Error lines are never applied.
        if (entry.Status == ImportFileDataEntryStatus.HaveError)
        {
          continue;
        }
        // Matches an existing row by item code or any alias, ignoring case. Rows added earlier in
        // this loop are in the collection too, so a code repeated in the file updates the row its
        // first occurrence added.
        var item = this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.FirstOrDefault(x => x.Item.ItemLookupCode.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase) || x.Item.Aliases.Any(a => a.Alias.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase)));
        var qty = entry.Quantity.HasValue ? entry.Quantity.Value : 0;
        if (item != null)
        {
          switch (this.SelectedQuantitiesUpdateMethod.Key)
          {
            case QuantitiesUpdateMethod.AddExistingCounts:
              // Example: a row counted at 5 with a file quantity of 3 becomes 8 under
              // AddExistingCounts and 3 under ReplaceExistingCount.
              item.QuantityCounted = item.QuantityCounted + qty;
              break;
            case QuantitiesUpdateMethod.ReplaceExistingCount:
              item.QuantityCounted = qty;
              break;
            default:
              break;
          }
          // Rows without a parsed date get the time of the import.
          item.CountTime = entry.CountTime != null ? entry.CountTime : DateTime.Now;
        }
        else if (this.SelectedItemsUpdateMethod.Key == ItemsUpdateMethod.UpdateMatchingItemsAndAddNewItems)
        {
          // Unmatched entries are added only in the add-new mode, and only if ReadFile's lookup
          // found the item; otherwise they are skipped without notice.
          var itemToAdd = this.canImportItemList.FirstOrDefault(
              x => x.ItemLookupCode.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase)
              || x.Aliases.Any(a => a.Alias.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase)));

          if (itemToAdd != null)
          {
            var physicalInventoryCountModel = new PhysicalInventoryCountModel(itemToAdd)
            {
              QuantityCounted = qty,
              CountTime = entry.CountTime != null ? entry.CountTime : DateTime.Now
            };

            this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.Add(physicalInventoryCountModel);
          }
        }
      }

      // Refreshes the parent's EntryCount after all additions so it matches the collection size.
      physicalInventoryCountViewModel.EntryCount = this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.Count;
    }


    private void SearchExistedItems(IEnumerable<string> itemLookpCodeList)
    {
      foreach (var itemLookupCode in itemLookpCodeList)
      {
        // Appends each code's exact-search results, so a code that appears twice in the file
        // appends its results twice.
        var items = ItemFactory.Instance.GetItemsByExactSearch(itemLookupCode, true).Select(x => x.Item);
        this.canImportItemList.AddRange(items);
      }
    }

    private void UpdateDataFileEntryCollection()
    {
      // Only lines that parsed cleanly are checked; error lines keep their status.
      foreach (var entry in this.DataFileEntryCollection.Where(x => x.Status != ImportFileDataEntryStatus.HaveError))
      {
        // An entry whose code or alias matches no looked-up item becomes an error, because the
        // import could neither update nor add it.
        var existingItem = this.canImportItemList.FirstOrDefault(x => x.ItemLookupCode.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase) || x.Aliases.Any(a => a.Alias.ToLower().Equals(entry.ItemLookupCode.ToLower())));
        if (existingItem == null)
        {
          entry.Status = ImportFileDataEntryStatus.HaveError;
          entry.StatusImage = entriesWithErrorsImage;
        }
        else if (!this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.ToList().Exists(ic => ic.Item.ItemLookupCode.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase) || ic.Item.Aliases.Any(a => a.Alias.Equals(entry.ItemLookupCode, StringComparison.OrdinalIgnoreCase))))
        {
          // A line whose item was found but is not yet in the count list would add a new row;
          // lines already in the list keep CanUpdate. ExecuteImportFileCommand adds such lines
          // only in the add-new mode.
          entry.Status = ImportFileDataEntryStatus.CanAdd;
          entry.StatusImage = entriesToAddImage;
        }
      }
    }


    #endregion

  }
}
