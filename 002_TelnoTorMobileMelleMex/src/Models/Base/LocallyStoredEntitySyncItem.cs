/*
 * Pairs an integer Id with a DateTime TimeStamp for one locally stored entity.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    public class LocallyStoredEntitySyncItem
    {
        public int Id { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
