namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A document category that job and site documents are uploaded under, kept on the device
    /// under the server's id.
    /// </summary>
    public class DocumentCodeModel : DocumentCode
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }
    }
}
