/*
 * SQLite row for a COC form, extending the shared CocForm with a local auto-increment key, an
 * entity status, a first-send time and an optional local entity id. The Contacts and
 * CheckedCocFormItems lists are stored as text blobs in companion string columns. Display-only
 * properties marked Ignore are computed from form fields and are not stored.
 */
namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using System.Collections.Generic;
    using Base;
    using Enums;
    using Helper;
    using JetBrains.Annotations;
    using SQLite;
    using SQLiteNetExtensions.Attributes;
    using TechPortal.Common.Enums;
    using TechPortal.Common.Models;

    public class CocFormSqlModel : CocForm, ISqlModel, IResendModel
    {
        /// <summary>
        /// Local row key in column "_id", separate from any identifier carried by CocForm.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        // ReSharper disable once InconsistentNaming
        [Column("_id")]
        public int Id { get; set; }
        
        public EntityStatus EntityStatus { get; set; }
        
        public DateTime FirstSendTime { get; set; }

        /// <summary>
        /// SQLiteNetExtensions serializes this list into ContactsSerialized on write and restores
        /// it on read, so both members must stay together.
        /// </summary>
        [TextBlob(nameof(ContactsSerialized))]
        public new List<string> Contacts
        {
            get => base.Contacts;
            set => base.Contacts = value;
        }

        public string ContactsSerialized { get; set; }

        public int? LocallyStoredEntityId { get; set; }

        [TextBlob(nameof(CheckedCocFormItemsSerialized))]
        public List<int> CheckedCocFormItems { get; set; }
        public string CheckedCocFormItemsSerialized { get; set; }

        /// <summary>
        /// Address, City, State and Zip joined by PropertyHelper.
        /// </summary>
        [UsedImplicitly][Ignore]
        public string Location => PropertyHelper.AggregateStrings(this.Address, this.City, this.State, this.Zip);

        /// <summary>
        /// Month/day/four-digit-year text of CreateDate.
        /// </summary>
        [UsedImplicitly]
        [Ignore]
        public string CreatedDateString => this.CreateDate.ToString("MM/dd/yyyy");

        [Ignore]
        [UsedImplicitly]
        public bool IsWorkOrderSummary => this.CocFormType == CocFormType.WorkOrderSummary;
    }
}
