namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using System.Linq;
    using Newtonsoft.Json;
    using SQLite;
    using TelnoTor.Mobile.MelleMex.Collections;
    using TelnoTor.Mobile.MelleMex.Models.UI;

    /// <summary>
    /// The job hazard analysis (JHA) form of a job visit as the JHA page fills it in: job
    /// description, tasks with their hazards and solutions, and the protective equipment by
    /// group. A form kept on the device holds the whole form in JsonString; the lists are no
    /// columns.
    /// </summary>
    public class JhaFormModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        public int EmpNo { get; set; }

        public int SeqNo { get; set; }

        public string AdtDepartment { get; set; }

        public DateTime? CreateDate { get; set; }

        public string EmployeeName { get; set; }

        public string JobDescription { get; set; }

        public string JobComments { get; set; }

        public bool PersonalInjury { get; set; }

        /// <summary>
        /// Equipment the technician adds in free text. The form's one editor stands after the
        /// switches, so it holds the last group's CustomItems, which is what is posted.
        /// </summary>
        [Ignore, JsonIgnore]
        public string CustomEquipmentItems
        {
            get => RequiredEquipmentItems?.LastOrDefault()?.CustomItems;
            set
            {
                var group = RequiredEquipmentItems?.LastOrDefault();
                if (group != null) group.CustomItems = value;
            }
        }

        /// <summary>
        /// A form filled in by hand and uploaded as a document.
        /// </summary>
        public byte[] DocumentBytes { get; set; }

        public bool IsSubmitted { get; set; }

        [Ignore]
        public ObservableCollectionEx<JhaFormProtectiveEquipmentModel> RequiredEquipmentItems { get; set; }

        [Ignore]
        public ObservableCollectionEx<JhaFormTaskHazardModel> TasksHazards { get; set; }

        /// <summary>
        /// The whole form as JSON.
        /// </summary>
        public string JsonString { get; set; }

        /// <summary>
        /// The form holds its content in JsonString.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => !string.IsNullOrWhiteSpace(JsonString);

        /// <summary>
        /// Fills the form from its JsonString, which it keeps; the lists are taken from there as
        /// they stand.
        /// </summary>
        public void LoadSerialized()
        {
            var json = JsonString;
            JsonConvert.PopulateObject(json, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            JsonString = json;
        }
    }
}
