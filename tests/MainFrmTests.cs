/*
 * Exercises MainFrm through the methods its grid and list handlers call, with default settings
 * loaded and the controller list pointed at a free local port. One test stops, sends and deletes
 * manual timing rows, then reloads the transaction file to see what was stored. Another checks
 * that a second start in the same folder asks to delete the transactions a first run left, and
 * clears them when the answer is yes. A third checks that the list shows only the newest rows up
 * to MaxGridRows and toggles its sort order by column. The form's private dao, listTransactions
 * and controller fields are read through Test.Field.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DraleLia.Tests
{
    public class MainFrmTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from default settings.
        /// </summary>
        public MainFrmTests()
        {
            Test.DefaultSettings();
            Settings.Default["ControllerListUrl"] = $"http://127.0.0.1:{Test.FreePort()}/GetChronoTrackControllers";
        }

        [Fact]
        public void ManualTimingSetsTimeSendsBibAndDeletesThroughTheGridHandlers()
        {
            string folder = Test.TempFolder();
            var frm = new MainFrm();
            frm.Initialize(folder);
            var dao = Test.Field<TransactionFileDAO>(frm, "dao");
            DataTable manual = dao.ManualTable;
            // Initialize leaves at least one manual row; the first one is timed below.
            string timed = manual.Rows[0].Field<string>("UUID");

            // Stopping that row leaves exactly one other row running, which the Single call below
            // finds.
            frm.SetTime(timed);
            Assert.Equal((int)TimeStatus.Stopped, manual.Rows.Find(timed).Field<int>("TimeStopped"));
            string running = manual.AsEnumerable().Single(row => row.Field<int>("TimeStopped") == (int)TimeStatus.Running).Field<string>("UUID");

            frm.SendBib(timed, 42);
            // After SendBib the stopped row is the only transaction not yet transferred to the
            // primary service.
            Assert.Equal(timed, dao.GetNonTransferredTransactions(StorageType.PrimaryService, true, true).getTransactions().Single().UUID);

            // A sent row is cancelled by one DISABLE row, however often Delete is pressed.
            ulong tuid = manual.Rows.Find(timed).Field<ulong>("TUID");
            frm.DeleteRow(timed);
            frm.DeleteRow(timed);
            // Single fails if the second DeleteRow added another DISABLE row.
            DataRow disable = manual.AsEnumerable().Single(row => row.Field<string>("TransType") == "DISABLE");
            // The DISABLE row carries the negated bib, 42 becoming -42, and refers to the sent row
            // by its TUID.
            Assert.Equal(-42, disable.Field<int>("BibTag"));
            Assert.Equal($"REFTUID:{tuid}", disable.Field<string>("TextContent"));

            // A row not sent yet is removed, and a fresh running row takes its place.
            frm.DeleteRow(running);
            Assert.Null(manual.Rows.Find(running));
            Assert.Single(manual.AsEnumerable(), row => row.Field<int>("TimeStopped") == (int)TimeStatus.Running);
            frm.Shutdown();

            // A fresh DAO on the same folder reads back what the form stored there, apart from the
            // form's own tables in memory.
            var reloaded = new TransactionFileDAO(folder);
            reloaded.Initialize();
            Assert.True(reloaded.HasDeleteTransaction(timed));
            // Three rows remain: the stopped and sent row, its DISABLE row and the new running
            // row; the deleted running row is gone.
            Assert.Equal(3, reloaded.ManualTable.Rows.Count);
            reloaded.Stop();
        }

        [Fact]
        public void StartDeletesTheTransactionsAnEarlierRunLeftOnFileWhenTheOperatorSaysYes()
        {
            string folder = Test.TempFolder();
            var first = new MainFrm();
            // The first run starts in an empty folder, so a prompt here would come with nothing on
            // file, and the lambda throws to fail the test.
            first.askDeleteTransactions = () => throw new InvalidOperationException("asked with no transactions on file");
            first.Initialize(folder);
            var earlier = Test.Field<TransactionFileDAO>(first, "dao");
            // This transaction and the stopped manual row are what the second run finds on file.
            earlier.CreateTransaction(Guid.NewGuid().ToString(), "7", DateTime.Now, "", "C1");
            first.SetTime(earlier.ManualTable.Rows[0].Field<string>("UUID"));
            first.Shutdown();

            var second = new MainFrm();
            bool asked = false;
            // The assignment yields true, so the callback both records that it was asked and
            // answers yes.
            second.askDeleteTransactions = () => asked = true;
            second.Initialize(folder);
            var dao = Test.Field<TransactionFileDAO>(second, "dao");
            Assert.True(asked);
            Assert.Empty(dao.DataRows);
            // Only one manual row is left and it is running; the stopped row from the first run
            // went with the rest.
            Assert.Equal((int)TimeStatus.Running, dao.ManualTable.AsEnumerable().Single().Field<int>("TimeStopped"));
            second.Shutdown();
        }

        [Fact]
        public void TransactionListShowsTheNewestMaxGridRowsAndSortsByAClickedColumn()
        {
            var frm = new MainFrm();
            frm.Initialize(Test.TempFolder());
            var dao = Test.Field<TransactionFileDAO>(frm, "dao");
            var list = Test.Field<ListView>(frm, "listTransactions");
            Assert.NotEqual(IntPtr.Zero, list.Handle); // Mono sorts a list view only once it has a window.
            DateTime start = DateTime.Today.AddHours(10);
            // Bibs 30, 10 and 20 are created one second apart, so 20 is the newest and 30 the
            // oldest.
            dao.CreateTransaction(Guid.NewGuid().ToString(), "30", start, "", "C1");
            dao.CreateTransaction(Guid.NewGuid().ToString(), "10", start.AddSeconds(1), "", "C1");
            dao.CreateTransaction(Guid.NewGuid().ToString(), "20", start.AddSeconds(2), "", "C1");
            Settings.Default.MaxGridRows = 2;

            frm.RefreshTransactionList();
            // With MaxGridRows at 2 the oldest, bib 30, is left out and the newest comes first;
            // column 4 holds the bib.
            Assert.Equal(new[] { "20", "10" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[4].Text));
            // The first click on column 4 sorts ascending, and the second click sorts descending.
            frm.SortTransactions(4);
            Assert.Equal(new[] { "10", "20" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[4].Text));
            frm.SortTransactions(4);
            Assert.Equal(new[] { "20", "10" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[4].Text));

            var controller = Test.Field<Controller>(frm, "controller");
            controller.UpdateSummary();
            // The summary counts all three reads, including the one the list does not show.
            Assert.Equal(3, controller.TotalRead);
            Assert.Equal(3, controller.SummaryTable.Rows[0].Field<int>("ReadCount"));
            frm.Shutdown();
        }
    }
}
