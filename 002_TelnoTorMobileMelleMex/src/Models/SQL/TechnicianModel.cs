namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A technician signed in on this device, with the client options the server sent.
    /// </summary>
    public class TechnicianModel : Technician, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int emp_no
        {
            get => base.emp_no;
            set => base.emp_no = value;
        }

        public bool CanCreateJobs { get; set; }

        public DateTime InstallPartsPickupDate { get; set; }

        /// <summary>
        /// Kept in ClientOptionsSerialized, as a list is no column.
        /// </summary>
        [Ignore]
        public new List<KeyValue> ClientOptions
        {
            get => base.ClientOptions;
            set => base.ClientOptions = value;
        }

        [JsonIgnore]
        public string ClientOptionsSerialized
        {
            get => ClientOptions == null ? null : JsonConvert.SerializeObject(ClientOptions);
            set => ClientOptions = value == null ? null : JsonConvert.DeserializeObject<List<KeyValue>>(value);
        }
    }
}
