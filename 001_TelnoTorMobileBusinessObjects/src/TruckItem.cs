/*
 * Holds one truck inventory item: its number, quantity, description and date, plus its serial
 * numbers and the IsSerialized flag.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    using System;
    using System.Collections.Generic;

    public class TruckItem
    {
        #region Public Properties

        public string Item_No { get; set; }

        public int Qty { get; set; }

        public string Descr { get; set; }

        public DateTime ActualDate { get; set; }

        /// <summary>
        /// SerialNumbers has no initializer, so it is null until assigned.
        /// </summary>
        public List<string> SerialNumbers { get; set; }

        public int EmpNo { get; set; }

        public bool IsSerialized { get; set; }

        #endregion Public Properties
    }
}
