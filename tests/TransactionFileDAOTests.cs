using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace DraleLia.Tests
{
    public class TransactionFileDAOTests
    {
        [Fact]
        public void StoredPassIsWrittenReadBackAndHandedOutWithItsContent()
        {
            // On a machine with another calendar the rows still read back with the dates written.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The default calendar of th-TH counts years differently, so 2026 would not read back
            // if dates were written in the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                string folder = Test.TempFolder();
                var dao = new TransactionFileDAO(folder);
                dao.Initialize();
                string uuid = Guid.NewGuid().ToString();
                dao.CreateTransaction(uuid, "12", new DateTime(2026, 12, 13, 10, 15, 3, 456), "", "C1", 0, false, "USEDTIME:12#ANTENNAID:1", "TIM");
                ulong firstTuid = dao.DataRows.Single().Field<ulong>("TUID");
                // The file may be written after CreateTransaction returns, so it is polled until
                // it holds the uuid before the DAO is stopped.
                Assert.True(Test.WaitUntil(() => File.Exists(Path.Combine(folder, "transactions.txt")) &&
                    File.ReadAllText(Path.Combine(folder, "transactions.txt")).Contains(uuid)));
                dao.Stop();

                // A new DAO on the same folder sees only what reached the file.
                var again = new TransactionFileDAO(folder);
                again.Initialize();
                Transaction stored = again.GetNonTransferredTransactions(StorageType.PrimaryService, true, false).getTransactions().Single();
                Assert.Equal(uuid, stored.UUID);
                Assert.Equal(12, stored.BibTag);
                // The creation time reads back as day.month.year with milliseconds, in the written
                // year despite th-TH.
                Assert.Equal("13.12.2026 10:15:03.456", stored.CrTime);
                // The pairs parsed from "USEDTIME:12#ANTENNAID:1" come back together with the
                // station alias and the empty tag id, which were passed as separate arguments.
                Assert.Equal(new Dictionary<string, object> { { "STATIONALIAS", "C1" }, { "TAGID", "" }, { "USEDTIME", "12" }, { "ANTENNAID", "1" } }, stored.Content);

                // The sequence number survives the restart, so the next TUID is higher.
                again.CreateTransaction(Guid.NewGuid().ToString(), "13", DateTime.Now, "", "C1");
                Assert.True(again.DataRows.Last().Field<ulong>("TUID") > firstTuid);

                // A clock's delete of a pass with no station alias finds the row stored under the
                // bare device id.
                again.CreateTransaction(Guid.NewGuid().ToString(), "14", new DateTime(2026, 12, 13, 10, 15, 4, 120), "", "");
                // The clock names the pass by bib, alias and time of day, here the 10:15:04.120 it
                // was stored with.
                again.DeleteExternalTransaction("14", "", "10:15:04.120");
                DataRow disable = again.DataRows.Last();
                // The delete is stored as a new DISABLE row with the bib negated, from 14 to -14.
                Assert.Equal("DISABLE -14 " + DeviceIDHelper.Instance.GetDeviceId(),
                    $"{disable.Field<string>("TransType")} {disable.Field<int>("BibTag")} {disable.Field<string>("DeviceID")}");
                again.Stop();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
