using System;
using Newtonsoft.Json;
using SQLite;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// One record kept on the device until the server has it (or a message kept for the user).
    /// Every *Local kind is stored in this one table: EntityType names the kind and JsonString
    /// holds the whole record, which GetEntity reads back.
    /// </summary>
    [Table(nameof(LocallyStoredEntity))]
    public partial class LocallyStoredEntity : ISqlModel
    {
        public LocallyStoredEntity() : this(EntityStatus.Pending)
        {
        }

        public LocallyStoredEntity(EntityStatus entityStatus)
        {
            EntityStatus = entityStatus;
            EntityType = GetType().Name;
            TimeStamp = DateTime.Now;
            SetCurrentEmployee();
        }

        /// <summary>
        /// A new record belongs to the technician signed in (LocallyStoredEntity.2.cs).
        /// </summary>
        partial void SetCurrentEmployee();

        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmpNo { get; set; }

        [Indexed]
        public string EntityType { get; set; }

        /// <summary>
        /// The job the record is about, 0 when none.
        /// </summary>
        [Indexed]
        public int JobNo { get; set; }

        /// <summary>
        /// Made while the device was offline.
        /// </summary>
        public bool Offline { get; set; }

        [Indexed]
        public EntityStatus EntityStatus { get; set; }

        /// <summary>
        /// The record of the kind EntityType, as JSON; kept out of its own JSON.
        /// </summary>
        [JsonIgnore]
        public string JsonString { get; set; }

        public string Message { get; set; }

        public PostObjectNotifyOption NotifyOptions { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool IsSuccessfullySentToServer => EntityStatus == EntityStatus.Synchronized;

        public bool IsFailedToSentToServer => EntityStatus == EntityStatus.SynchronizedWithError;

        /// <summary>
        /// Writes this record, with all the members of its kind, into JsonString.
        /// </summary>
        public void SerializeObject()
        {
            JsonString = JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// The record as its kind T: this instance when it is one, else the one held in JsonString,
        /// carrying this row's id and state.
        /// </summary>
        public T GetEntity<T>() where T : LocallyStoredEntity
        {
            if (this is T entity)
            {
                return entity;
            }

            var result = JsonConvert.DeserializeObject<T>(JsonString);
            result.Id = Id;
            result.EmpNo = EmpNo;
            result.JobNo = JobNo;
            result.EntityType = EntityType;
            result.EntityStatus = EntityStatus;
            result.Message = Message;
            result.NotifyOptions = NotifyOptions;
            result.TimeStamp = TimeStamp;
            result.JsonString = JsonString;
            return result;
        }

        /// <summary>
        /// Once the server has a record, its (large) payload need not stay on the device: the
        /// record is kept without it.
        /// </summary>
        public void ClearJsonData(bool isPostedSuccessfully, LocallyStoredEntity entity)
        {
            if (!isPostedSuccessfully)
            {
                return;
            }

            entity.ClearData();
            JsonString = JsonConvert.SerializeObject(entity);
        }

        /// <summary>
        /// Kinds that carry a large payload drop it here.
        /// </summary>
        protected virtual void ClearData()
        {
        }
    }
}
