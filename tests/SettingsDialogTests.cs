using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DraleLia.Tests
{
    public class SettingsDialogTests
    {
        /// <summary>
        /// The dialog shows the stored settings and Save keeps what was edited, so a reload (as at
        /// the next start) reads it back, a clock added with no type among it.
        /// </summary>
        [Fact]
        public void DialogLoadsSettingsAndSaveKeepsTheEdits()
        {
            Test.DefaultSettings();
            Settings.Default.PrimarySmsHostname = "host-a";
            Settings.Default.TVPort = 9191;
            Settings.Default.ExternalClockHosts = "h1;h2";
            Settings.Default.ExternalClockPorts = "1;2";
            Settings.Default.ExternalClockTypes = "Emit;Sportel";
            try
            {
                using (var dialog = new SettingsDialog())
                {
                    Assert.Equal("host-a", Test.Field<TextBox>(dialog, "textBoxPrimaryHostname").Text);
                    Assert.Equal(9191, Test.Field<NumericUpDown>(dialog, "numTVPort").Value);
                    ListView clocks = Test.Field<ListView>(dialog, "listView1");
                    Assert.Equal("Sportel", clocks.Items[1].SubItems[2].Text);

                    Test.Field<TextBox>(dialog, "textBoxPrimaryHostname").Text = "host-b";
                    Test.Field<NumericUpDown>(dialog, "numericUpDownMaxRows").Value = 25;
                    Test.Field<CheckBox>(dialog, "cbTVEnabled").Checked = true;
                    clocks.Items.RemoveAt(0);
                    Test.Field<TextBox>(dialog, "textBoxKorenixHost").Text = "h3";
                    Test.Field<NumericUpDown>(dialog, "numericPortNumberS1").Value = 3;
                    typeof(SettingsDialog).GetMethod("buttonAdd_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
                    typeof(SettingsDialog).GetMethod("buttonApply_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                }
                Settings.Default.PrimarySmsHostname = "not saved";
                Settings.Default.Reload();
                Assert.Equal("host-b", Settings.Default.PrimarySmsHostname);
                Assert.Equal(25, Settings.Default.MaxGridRows);
                Assert.True(Settings.Default.TVEnabled);
                Assert.Equal("h2;h3|2;3|Sportel;", $"{Settings.Default.ExternalClockHosts}|{Settings.Default.ExternalClockPorts}|{Settings.Default.ExternalClockTypes}");
                using (var dialog = new SettingsDialog())
                {
                    Assert.Equal(new[] { "h2 2 Sportel", "h3 3 " },
                        Test.Field<ListView>(dialog, "listView1").Items.Cast<ListViewItem>().Select(item => $"{item.SubItems[0].Text} {item.SubItems[1].Text} {item.SubItems[2].Text}"));
                }
            }
            finally
            {
                Test.DefaultSettings();
                Settings.Default.Save();
            }
        }
    }
}
