/*
 * Appends comma-separated lines to one log file and rolls it into numbered backups once it grows
 * past MaxFileLength bytes. Writes lock on the instance, so threads that share one instance take
 * turns.
 */
using System;
using System.IO;

namespace Qualero.LineGene.Commons.Log
{
    internal class RollableFileLogger
    {
        public readonly string LogPath;
        public int MaxFileLength
        {
            get;
            set;
        }
        public int MaxBackupFileCount
        {
            get;
            set;
        }
        public RollableFileLogger(string logPath)
        {
            this.LogPath = logPath;
            this.MaxBackupFileCount = 100;
            this.MaxFileLength = 5120000;
        }
        public void WriteLine(string level, string name, string message)
        {
            lock (this)
            {
                FileInfo file = new FileInfo(this.LogPath);
                if (file.Exists && file.Length > this.MaxFileLength)
                {
                    // Backups shift from the highest number down so that nothing is overwritten.
                    // With 100 backups, .100 is deleted, .99 becomes .100, and so on until .1
                    // becomes .2; then the current file becomes .1.
                    for (int i = this.MaxBackupFileCount; i > 0; i--)
                    {
                        string path = this.LogPath + string.Format(".{0}", i);
                        if (File.Exists(path))
                        {
                            if (i == this.MaxBackupFileCount)
                            {
                                File.Delete(path);
                            }
                            else
                            {
                                File.Move(path, this.LogPath + string.Format(".{0}", i + 1));
                            }
                        }
                    }
                    file.MoveTo(this.LogPath + ".1");
                }

                using (StreamWriter writer = File.AppendText(this.LogPath))
                {
                    // The timestamp is formatted first and the {0},{1},{2} placeholders pass
                    // through as literal text. WriteLine then fills them with level, name and
                    // message.
                    writer.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff,{0},{1},{2}"), level, name, message);
                }
            }
        }
    }
}
