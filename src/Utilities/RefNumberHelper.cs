/*
 * Builds the next physical inventory reference number: it takes the highest existing id plus one
 * and left-pads it with zeros to seven digits.
 */
using System;

using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities
{
    public static class RefNumberHelper
    {
        public static string GenerateRefNumber()
        {
            PhysicalInventoryModel model = MainFactory.Instance.GetMaxIdPhysicalInventory();
            String LastIDString = string.Empty;

            if (model != null)
            {
                String IDString =
                    Convert.ToString(model.Id) == "" ? "0" : Convert.ToString(model.Id);

                int ID = Convert.ToInt32(IDString) + 1;
                // A max id of 41 gives 42, padded to 0000042; numbers of seven or more digits get
                // no padding.
                for (int i = ID.ToString().Length; i < 7; i++)
                {
                    LastIDString += "0";
                }
                LastIDString += ID;
            }
            else
            {
                LastIDString = "0000001";
            }

            return LastIDString;
        }

    }
}
