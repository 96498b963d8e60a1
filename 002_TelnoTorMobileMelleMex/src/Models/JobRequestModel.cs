namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TechPortal.Common.Models;

    /// <summary>
    /// A kind of job request that a new job can be created for, kept on the device under the
    /// server's id.
    /// </summary>
    public class JobRequestModel : JobRequest
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }
    }
}
