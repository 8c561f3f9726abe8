/*
 * Lists the three modes a form can open in: new, copy or edit.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum FormAction
    {
        New,
        Copy,
        Edit
    }
}
