// Stand-in for Shiny (package Shiny.Core): what to run, under which identifier, how often.
using System;

namespace Shiny.Jobs
{
    public class JobInfo
    {
        public JobInfo(Type jobType, string identifier)
        {
            Type = jobType;
            Identifier = identifier;
        }

        public Type Type { get; }

        public string Identifier { get; }

        public TimeSpan? PeriodicTime { get; set; }

        public bool RunOnForeground { get; set; }
    }
}
