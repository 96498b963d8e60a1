namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A job resolution the technician can pick, kept on the device under the server's id, so a
    /// changed resolution replaces its row.
    /// </summary>
    public class JobResolutionModel : JobResolution
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }
    }
}
