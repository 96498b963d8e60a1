namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// The fire watch of a job visit (out of service from TimeStart, back in service at TimeEnd),
    /// kept on the device under the server's id once the server has it.
    /// </summary>
    public class FireWatchModel : FireWatch
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }

        [Indexed]
        public new int JobNo
        {
            get => base.JobNo;
            set => base.JobNo = value;
        }
    }
}
