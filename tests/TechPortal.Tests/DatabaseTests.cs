/*
 * Exercises SQLiteClient against a new file database in the temp folder, one database per test, so
 * tests never share rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using Xunit;

namespace TechPortal.Tests
{
    public class DatabaseTests
    {
        static SQLiteClient OpenFileDatabase()
        {
            // The GUID makes every file name new; readiness is polled up to 100 times at 100 ms,
            // about 10 seconds, before the test fails.
            var db = new SQLiteClient(Path.Combine(Path.GetTempPath(), $"techportal-{Guid.NewGuid():N}.db3"));
            for (var i = 0; i < 100 && !db.IsDataBaseReady; i++)
                Thread.Sleep(100);
            Assert.True(db.IsDataBaseReady);
            return db;
        }

        [Fact]
        public async Task SetTech_IsReadBackByEmployeeNumber()
        {
            var db = OpenFileDatabase();

            await db.SetTech(new TechnicianModel { emp_no = 4242, branch_no = 7 });
            // A second save for the same employee replaces the first rather than adding a row, so
            // branch 8 is read back.
            await db.SetTech(new TechnicianModel { emp_no = 4242, branch_no = 8 });

            var tech = await db.GetTechByEmpNo(4242);
            Assert.Equal(8, tech.branch_no);
            // An employee with no saved row gives null.
            Assert.Null(await db.GetTechByEmpNo(4243));
        }

        [Fact]
        public async Task PendingEntityIds_ListWhatStillWaitsForTheEmployeeAndNotWhatWasSent()
        {
            var db = OpenFileDatabase();
            // A comment saved without an EntityStatus still counts as pending, as does the one
            // with one attempt left; the synchronized one and the other employee's are not listed.
            var waiting = await db.Save(new JobCommentLocal { EmpNo = 5, comment = "waiting" });
            await db.Save(new JobCommentLocal { EntityStatus = EntityStatus.PendingRemains1Attempt, EmpNo = 5, comment = "last try" });
            await db.Save(new JobCommentLocal { EntityStatus = EntityStatus.Synchronized, EmpNo = 5, comment = "sent" });
            await db.Save(new JobCommentLocal { EmpNo = 6, comment = "another technician's" });

            var pending = await db.GetPendingEntityIds(5);

            Assert.Equal(2, pending.Count);
            // The first id listed is the first comment saved.
            Assert.Equal(waiting, pending.First().Id);
            // The stored entry found by that id turns back into the saved comment.
            Assert.Equal("waiting", (await db.FirstOrDefault(waiting)).GetEntity<JobCommentLocal>().comment);
        }
    }
}
