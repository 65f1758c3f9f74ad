using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace TransitionsSample.Tests
{
    /// <summary>
    /// The program starts only from its launcher, with the launcher's argument string.
    /// </summary>
    public class StartTests
    {
        private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The quotes make the whole string one argument. The third case below is the same string
        /// without its last field.
        /// </summary>
        private const string Arguments = "\"R=0;L=en;T=Photo#Slideshow;V=1.0;O=about:blank;A=1;\"";

        private static Process Run(string program, string arguments)
        {
            // Runs under mono with the program's full path quoted, from the test's own folder.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, program) + "\" " + arguments);
            start.UseShellExecute = false;
            start.WorkingDirectory = Folder;
            return Process.Start(start);
        }

        [Theory]
        [InlineData(Arguments)]
        [InlineData("")]
        [InlineData("\"R=0;L=en;T=Photo#Slideshow;V=1.0;O=about:blank;\"")]
        public void Without_the_launcher_or_its_whole_argument_the_program_ends_with_no_window(string arguments)
        {
            using (Process program = Run("TransitionsSample.exe", arguments))
            {
                // Ending within 15 s means no window kept the program running.
                Assert.True(program.WaitForExit(15000));
            }
        }

        [Fact]
        public void Through_the_launcher_the_main_window_stays_open()
        {
            using (Process launcher = Run("Launcher.exe", "TransitionsSample.exe"))
            {
                try
                {
                    // Still running after 8 s means the main window stayed open.
                    Assert.False(launcher.WaitForExit(8000));
                }
                finally
                {
                    // The dialog is the launcher's child; ending it lets the launcher end.
                    foreach (string stat in Directory.GetDirectories("/proc").Select(d => Path.Combine(d, "stat")).Where(File.Exists))
                    {
                        string[] fields;
                        try
                        {
                            // In /proc/<pid>/stat, the text after the ')' that closes the command
                            // name starts with a space. fields[1] is then the state and fields[2]
                            // the parent id.
                            fields = File.ReadAllText(stat).Split(')')[1].Split(' ');
                        }
                        catch (IOException)
                        {
                            // A process that ended between the listing and the read is skipped.
                            continue;
                        }
                        if (fields[2] == launcher.Id.ToString())
                        {
                            // The process id is the name of the stat file's folder.
                            Process.GetProcessById(Int32.Parse(Path.GetFileName(Path.GetDirectoryName(stat)))).Kill();
                        }
                    }
                    Assert.True(launcher.WaitForExit(15000));
                }
            }
            // Once the launcher has ended, its shared-memory file must be gone.
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "PHOTOSLIDESHOWTIMEDLG.shm")));
        }

        [Fact]
        public void Shared_memory_left_by_a_launcher_that_has_ended_does_not_count()
        {
            string name = "TESTLAUNCHER";
            string path = Path.Combine(Path.GetTempPath(), name + ".shm");
            int ended;
            // "true" ends at once, so its id belongs to a process that has ended.
            using (Process gone = Process.Start("true"))
            {
                gone.WaitForExit();
                ended = gone.Id;
            }
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The file holds the launcher's process id as an int, then UTC ticks as a long.
                w.Write(ended);
                w.Write(DateTime.UtcNow.Ticks);
            }
            try
            {
                using (SharedMem shared = new SharedMem())
                {
                    Assert.False(shared.IsProxyRunning(name));
                    // No file for the name also counts as no launcher.
                    Assert.False(shared.IsProxyRunning("NOSUCHLAUNCHER"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
