using System;
using System.IO;

namespace Qualero.LineGene.Tests
{
    /// <summary>
    /// Gives each test a new temporary folder and deletes it afterwards.
    /// </summary>
    public abstract class TempDirTest : IDisposable
    {
        /// <summary>
        /// A GUID name keeps parallel tests out of each other's folders. xUnit builds a new
        /// instance per test, so each test gets its own folder.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "lg-test-" + Guid.NewGuid().ToString("N"));

        protected TempDirTest()
        {
            Directory.CreateDirectory(this.Dir);
        }

        public void Dispose()
        {
            // The delete is recursive, so files written by the test go with the folder.
            Directory.Delete(this.Dir, true);
        }
    }
}
