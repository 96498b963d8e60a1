/*
 * Pairs a disposition code with its description.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using JetBrains.Annotations;

    public class Disposition
    {
        [UsedImplicitly]
        public string Code { get; set; }

        [UsedImplicitly]
        public string Description { get; set; }

        /// <summary>
        /// Lists bound to this model show the description text.
        /// </summary>
        public override string ToString()
        {
            return this.Description;
        }
    }
}
