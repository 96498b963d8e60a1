/*
 * Declares the IAppService contract, which AppService fulfils by forwarding to App, together with
 * two plain data holders: arguments for an action sheet, and a locally stored resolution with an
 * id and a description.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.ViewModels;

namespace TelnoTor.Mobile.MelleMex
{
    /// <summary>
    /// The signed-in technician and the online state, as App holds them.
    /// </summary>
    public interface IAppService
    {
        bool IsOnline { get; }

        Task RestoreTech(int employeeNo);

        void ResetTech();

        Task SetTech(TechnicianModel technicianModel, SQLiteClient dataClient);

        void RegisterPunchOutPage();
    }

    public class DisplayActionSheetArguments
    {
        public DisplayActionSheetArguments()
        {
            // Starting with an empty list lets callers add actions straight away without a null
            // check.
            Actions = new List<string>();
        }

        public List<string> Actions { get; set; }
        /// <summary>
        /// Holds a Task&lt;string&gt; rather than a delegate, and stays null until a caller sets
        /// it.
        /// </summary>
        public Task<string> Callback { get; set; }
        
    }

    public class ResolutionLocal : LocallyStoredEntity
    {
        public string jobres_id { get; set; }
        public String descr { get; set; }
    }
}
