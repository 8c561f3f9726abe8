namespace MELDADEX.Store.PhysicalInventoryWpfDemo {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UXResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UXResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDADEX.Store.PhysicalInventoryWpfDemo.UXResources", typeof(UXResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string APP_MSG_COMMIT_DATA {
            get {
                return ResourceManager.GetString("APP_MSG_COMMIT_DATA", resourceCulture);
            }
        }
        
        internal static string APP_MSG_VALIDATE_DB_HAS_DUPLICATE_ILC {
            get {
                return ResourceManager.GetString("APP_MSG_VALIDATE_DB_HAS_DUPLICATE_ILC", resourceCulture);
            }
        }
        
        internal static string AutoGenerateRefNumberMessage {
            get {
                return ResourceManager.GetString("AutoGenerateRefNumberMessage", resourceCulture);
            }
        }
        
        internal static string BlankRefNumberValidationMessage {
            get {
                return ResourceManager.GetString("BlankRefNumberValidationMessage", resourceCulture);
            }
        }
        
        internal static string CalculateMessage {
            get {
                return ResourceManager.GetString("CalculateMessage", resourceCulture);
            }
        }
        
        internal static string CommitMessage {
            get {
                return ResourceManager.GetString("CommitMessage", resourceCulture);
            }
        }
        
        internal static string CopyDialogCaption {
            get {
                return ResourceManager.GetString("CopyDialogCaption", resourceCulture);
            }
        }
        
        internal static string CopyMessage {
            get {
                return ResourceManager.GetString("CopyMessage", resourceCulture);
            }
        }
        
        internal static string DeleteDialogCaption {
            get {
                return ResourceManager.GetString("DeleteDialogCaption", resourceCulture);
            }
        }
        
        internal static string DeleteMessage {
            get {
                return ResourceManager.GetString("DeleteMessage", resourceCulture);
            }
        }
        
        internal static string DeletePhysicalInventoryEntryDialogCaption {
            get {
                return ResourceManager.GetString("DeletePhysicalInventoryEntryDialogCaption", resourceCulture);
            }
        }
        
        internal static string DeletePhysicalInventoryEntryMessage {
            get {
                return ResourceManager.GetString("DeletePhysicalInventoryEntryMessage", resourceCulture);
            }
        }
        
        internal static string EarlierCountDateValidationMessage {
            get {
                return ResourceManager.GetString("EarlierCountDateValidationMessage", resourceCulture);
            }
        }
        
        internal static string ExcludeInactiveLabel {
            get {
                return ResourceManager.GetString("ExcludeInactiveLabel", resourceCulture);
            }
        }
        
        internal static string ExcludeInactiveWhereQuantityEqualsToZeroLabel {
            get {
                return ResourceManager.GetString("ExcludeInactiveWhereQuantityEqualsToZeroLabel", resourceCulture);
            }
        }
        
        internal static string ExistedRefNumberValidationMessage {
            get {
                return ResourceManager.GetString("ExistedRefNumberValidationMessage", resourceCulture);
            }
        }
        
        internal static string InstanceRunningMessage {
            get {
                return ResourceManager.GetString("InstanceRunningMessage", resourceCulture);
            }
        }
        
        internal static string MergeDialogCaption {
            get {
                return ResourceManager.GetString("MergeDialogCaption", resourceCulture);
            }
        }
        
        internal static string MergeMessage {
            get {
                return ResourceManager.GetString("MergeMessage", resourceCulture);
            }
        }
        
        internal static string MergeWarningDialogCaption {
            get {
                return ResourceManager.GetString("MergeWarningDialogCaption", resourceCulture);
            }
        }
        
        internal static string MergeWarningMessage {
            get {
                return ResourceManager.GetString("MergeWarningMessage", resourceCulture);
            }
        }
        
        internal static string NonExistentItemValidationMessage {
            get {
                return ResourceManager.GetString("NonExistentItemValidationMessage", resourceCulture);
            }
        }
        
        internal static string NonInventoryItemValidationMessage {
            get {
                return ResourceManager.GetString("NonInventoryItemValidationMessage", resourceCulture);
            }
        }
        
        internal static string PhysicalInventoryCalculateMessage {
            get {
                return ResourceManager.GetString("PhysicalInventoryCalculateMessage", resourceCulture);
            }
        }
        
        internal static string PhysicalInventoryCommitMessage {
            get {
                return ResourceManager.GetString("PhysicalInventoryCommitMessage", resourceCulture);
            }
        }
        
        internal static string PhysicalInventoryCountWindowTitle {
            get {
                return ResourceManager.GetString("PhysicalInventoryCountWindowTitle", resourceCulture);
            }
        }
        
        internal static string PhysicalInventoryTitle {
            get {
                return ResourceManager.GetString("PhysicalInventoryTitle", resourceCulture);
            }
        }
        
        internal static string MELDADEXStoreMngCaption {
            get {
                return ResourceManager.GetString("MELDADEXStoreMngCaption", resourceCulture);
            }
        }
        
        internal static string SaveChangesMessage {
            get {
                return ResourceManager.GetString("SaveChangesMessage", resourceCulture);
            }
        }
        
        internal static string StoreManagerDialogCaption {
            get {
                return ResourceManager.GetString("StoreManagerDialogCaption", resourceCulture);
            }
        }
        
        internal static string UpdateCountedQuantityMessage {
            get {
                return ResourceManager.GetString("UpdateCountedQuantityMessage", resourceCulture);
            }
        }
    }
}
