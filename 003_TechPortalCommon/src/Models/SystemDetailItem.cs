/*
 * Detail of one system at a site: identifiers, type, test flag, TPM flag and options, and service
 * and line comments.
 */
namespace TechPortal.Common.Models
{
    public class SystemDetailItem
    {
        public int SystemNo { get; set; }

        public int SiteNo { get; set; }

        public string CsNo { get; set; }

        public string SysTypeId { get; set; }

        public bool InTest { get; set; }

        /// <summary>
        /// Nullable, so an unknown value stays distinct from false.
        /// </summary>
        public bool? IsTpm { get; set; }

        public string AltId { get; set; }

        public string Description { get; set; }

        public string ServiceComment { get; set; }

        public string TelcoLeaseLine { get; set; }

        public string OosCatId { get; set; }

        /// <summary>
        /// TPM options arrive as one string, not a list.
        /// </summary>
        public string TpmOptions { get; set; }
    }
}
