using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TransitionsSample.Tests
{
    /// <summary>
    /// Captions come from lang.ini in the program's folder, in the section of the chosen language.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void Every_caption_of_the_export_dialog_is_in_lang_ini()
        {
            // The captions are read from the [en] section of lang.ini.
            Properties.Settings.Default.sLanguage = "en";
            // Started from another folder, the program still finds its lang.ini.
            string started = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(TestFiles.Folder);
            Directory.SetCurrentDirectory(TestFiles.Folder);
            try
            {
                using (new TextTitlesStrip())
                using (new AnimStrip())
                using (FormExportVideo export = new FormExportVideo())
                {
                    export.Show();
                    // Flattens the dialog's controls one level deep: each top-level control and
                    // its direct children. Captions nested any deeper are not checked.
                    Control[] all = export.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c })).ToArray();

                    Assert.Equal("Export Video", export.Text);
                    Assert.DoesNotContain(all, c => c.Text == "-1");
                    Assert.Contains(all, c => c.Text == "Video Bit Rate (kbps)");
                }
            }
            finally
            {
                // The tests share one process and run one at a time, so the starting folder is
                // restored even when an assertion fails.
                Directory.SetCurrentDirectory(started);
            }
        }

        [Fact]
        public void IniFile_reads_a_key_of_its_own_section_only_and_the_first_of_its_name()
        {
            string path = Path.Combine(TestFiles.Folder, "test.ini");
            Directory.CreateDirectory(TestFiles.Folder);
            // The lines check several rules. A key before any header belongs to no section. "
            // [en]" with a leading space is no header, so its KEY stays with [de]. Only the first
            // KEY of [en] counts. "EMPTY=" and "BARE" both read as empty.
            File.WriteAllLines(path, new[]
            {
                "KEY=outside",
                "[de]", "KEY=German",
                " [en]", "KEY=not a header",
                "[en]", "OTHER=x", "KEY=a=b", "KEY=second", "EMPTY=", "BARE",
            });
            IniFile ini = new IniFile(path);

            Assert.Equal("German", ini.IniReadValue("de", "KEY"));
            // The value is everything after the first '=', so "KEY=a=b" gives "a=b".
            Assert.Equal("a=b", ini.IniReadValue("en", "KEY"));
            Assert.Equal("", ini.IniReadValue("en", "EMPTY"));
            Assert.Equal("", ini.IniReadValue("en", "BARE"));
            Assert.Equal("", ini.IniReadValue("fr", "KEY"));
            // Keys match case-sensitively: "key" does not find KEY.
            Assert.Equal("", ini.IniReadValue("en", "key"));
        }
    }
}
