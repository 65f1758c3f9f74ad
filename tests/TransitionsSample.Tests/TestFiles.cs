using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransitionsSample.Tests
{
    /// <summary>
    /// Photos, sound, a message pump and recorded frames for the tests.
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// One folder under the system temp path, shared by all tests.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "transitions-tests");

        /// <summary>
        /// A photo of one colour, written once.
        /// </summary>
        public static string Photo(Color color, int width = 320, int height = 240)
        {
            Directory.CreateDirectory(Folder);
            // The name holds the colour and size, so each photo is written once and then reused.
            string path = Path.Combine(Folder, string.Format("{0}-{1}x{2}.png", color.Name, width, height));
            if (!File.Exists(path))
            {
                using (Bitmap photo = new Bitmap(width, height))
                using (Graphics g = Graphics.FromImage(photo))
                {
                    g.Clear(color);
                    photo.Save(path, ImageFormat.Png);
                }
            }
            return path;
        }

        /// <summary>
        /// A mono 16-bit WAV of a 440 Hz tone.
        /// </summary>
        public static string Tone(double seconds)
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, "tone.wav");
            int rate = 44100;
            // At 44100 Hz, 3 s gives 132300 samples.
            int samples = (int)(rate * seconds);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new[] { 'R', 'I', 'F', 'F' });
                // RIFF size is the file length less 8: 36 header bytes plus 2 bytes a sample. For
                // 3 s, that is 36 + 264600.
                w.Write(36 + samples * 2);
                w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                // A 16-byte fmt chunk, format 1 (PCM), one channel.
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(rate);
                // Byte rate is the rate times 2 bytes a frame, 88200.
                w.Write(rate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(new[] { 'd', 'a', 't', 'a' });
                w.Write(samples * 2);
                for (int i = 0; i < samples; i++)
                {
                    // An amplitude of 12000 stays well inside the 16-bit range.
                    w.Write((short)(Math.Sin(2 * Math.PI * 440 * i / rate) * 12000));
                }
            }
            return path;
        }

        /// <summary>
        /// Runs the message loop until done says so, or fails after the timeout.
        /// </summary>
        public static void PumpUntil(Func<bool> done, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done())
            {
                // Fails the test once the timeout has passed.
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The show recorded at 160x120, each frame kept.
        /// </summary>
        public static List<Bitmap> Record(ucTransitions show, int framesPerSecond = 10)
        {
            List<Bitmap> frames = new List<Bitmap>();
            // Each frame is cloned, so the list keeps its own copy rather than the bitmap passed
            // to the callback.
            show.Record(160, 120, framesPerSecond, frame => frames.Add((Bitmap)frame.Clone()));
            return frames;
        }

        public static int Count(Bitmap frame, Color color)
        {
            return Count(frame, color, new Rectangle(0, 0, frame.Width, frame.Height));
        }

        /// <summary>
        /// Pixels near the colour, on a grid of every other pixel.
        /// </summary>
        public static int Count(Bitmap frame, Color color, Rectangle area)
        {
            int count = 0;
            // A step of 2 both ways, so a full 160x120 frame yields 80 x 60 = 4800 samples.
            for (int y = area.Top; y < area.Bottom; y += 2)
            {
                for (int x = area.Left; x < area.Right; x += 2)
                {
                    if (Near(frame.GetPixel(x, y), color))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public static bool Near(Color a, Color b)
        {
            // Each channel may differ by up to 39; alpha is not compared.
            return Math.Abs(a.R - b.R) < 40 && Math.Abs(a.G - b.G) < 40 && Math.Abs(a.B - b.B) < 40;
        }
    }
}
