/*
 * Maps the shared CocFormListItem type to a SQLite table of that name, re-exposing Id as the
 * table's primary key.
 */
namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using Base;
    using SQLite;
    using TechPortal.Common.Models;

    [Table(nameof(CocFormListItem))]
    public class CocFormListItemModel : CocFormListItem, ISqlModel, ITranslated
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }

        /// <summary>
        /// Explicit implementation that sends ITranslated.LangId to the inherited LangId.
        /// </summary>
        int ITranslated.LangId
        {
            get => this.LangId;
            set => this.LangId = value;
        }
    }
}
