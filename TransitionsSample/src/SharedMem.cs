using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace TransitionsSample
{
    /// <summary>
    /// Tells whether the launcher that starts this dialog is running. The launcher holds shared
    /// memory under a name for as long as it runs; the memory is backed by the file of that name
    /// in the temp folder, which both sides know (a map with only a name is private to its process
    /// under Mono), and holds the launcher's process id and start time.
    /// </summary>
    public class SharedMem : IDisposable
    {
        private MemoryMappedFile map;

        /// <summary>
        /// True only while the process that wrote the shared memory is still running.
        /// </summary>
        public bool IsProxyRunning(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".shm");
            try
            {
                map = MemoryMappedFile.CreateFromFile(path, FileMode.Open, null, 0, MemoryMappedFileAccess.Read);
                using (MemoryMappedViewAccessor view = map.CreateViewAccessor(0, 12, MemoryMappedFileAccess.Read))
                {
                    // The start time tells the launcher from a later process given the same id; two
                    // readings of it may differ by a little.
                    Process launcher = Process.GetProcessById(view.ReadInt32(0));
                    long started = launcher.StartTime.ToUniversalTime().Ticks;
                    return !launcher.HasExited && Math.Abs(started - view.ReadInt64(4)) < TimeSpan.TicksPerSecond;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (map != null)
            {
                map.Dispose();
                map = null;
            }
        }
    }
}
