/*
 * Holds a time zone whose offset is split into the OffsetHour and OffsetMin shorts, plus a
 * ChangeDate.
 */
using System;

namespace TelnoTor.Mobile.BusinessObjects
{
    public class TimeZoneDto
    {
        public int TimeZoneNo { get; set; }

        public string Description { get; set; }

        public short OffsetHour { get; set; }

        public short OffsetMin { get; set; }

        public DateTime ChangeDate { get; set; }
    }
}
