/*
 * Checks the file-name helpers, the template list file, registry lookup of Office programs and the
 * sleep-state calls in a temporary directory. Each test sets up the files or registry keys it
 * needs, then asserts what the helpers return or leave behind.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Qualero.LineGene.Commons;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class FileAndSystemTests : TempDirTest
    {
        [Fact]
        public void FileHelper_DeletesReadOnlyFiles_AndFindsFreeNames()
        {
            string path = Path.Combine(this.Dir, "run.fqd");
            File.WriteAllText(path, "");
            File.WriteAllText(Path.Combine(this.Dir, "run_1.fqd"), "");
            Directory.CreateDirectory(Path.Combine(this.Dir, "out"));

            // run.fqd and run_1.fqd both exist, so the first free name is run_2.fqd. A path that
            // does not exist comes back unchanged, and a directory gets the same _1 suffix.
            Assert.Equal(Path.Combine(this.Dir, "run_2.fqd"), FileHelper.GetNotExistsFilePath(path));
            Assert.Equal(Path.Combine(this.Dir, "new.fqd"), FileHelper.GetNotExistsFilePath(Path.Combine(this.Dir, "new.fqd")));
            Assert.Equal(Path.Combine(this.Dir, "out_1"), FileHelper.GetNotExistsDirPath(Path.Combine(this.Dir, "out")));
            // Surrounding spaces are trimmed and the slash becomes an underscore.
            Assert.Equal("a_b", FileHelper.AsFileName(" a/b "));

            // Deleting must also work when the file is read-only.
            File.SetAttributes(path, FileAttributes.ReadOnly);
            FileHelper.Delete(path);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void TemplateList_AddsFoundFilesAndDropsDeletedOnes()
        {
            string tplDir = Path.Combine(this.Dir, "templates");
            string plate = Path.Combine(tplDir, "Plate96", "FAM.HEX.fqt");
            string other = Path.Combine(tplDir, "Other", "Std.fqt");
            Directory.CreateDirectory(Path.GetDirectoryName(plate));
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(plate, "");
            File.WriteAllText(other, "");

            TemplateListFileHelper.UpdateTemplateListFile_Add(tplDir, "Plate96", "FAM.HEX", 96, plate, "");
            // The list holds the entry just added, with its count, and also the Other/Std.fqt file
            // found on disk, which has no count. Each line is folder, name without .fqt, then
            // path.
            Assert.Equal(new[] { "Other,Std," + other, "Plate96,FAM.HEX," + plate + ",96" }, TemplateListFileHelper.GetFileContent(tplDir, ""));

            File.Delete(other);
            // Once Std.fqt is deleted, its line is dropped from template_list.cfg and the Plate96
            // line stays.
            TemplateListFileHelper.UpdateTemplateListFile_Del(tplDir, "");
            Assert.Equal(new[] { "Plate96,FAM.HEX," + plate + ",96" }, File.ReadAllLines(Path.Combine(tplDir, "template_list.cfg")));
        }

        [Fact]
        public void MsOfficeHelper_FindsProgramsInAppPaths_CurrentUserFirst()
        {
            string subKey = @"Software\Microsoft\Windows\CurrentVersion\App Paths\" + MsOfficeHelper.GetExeFileName(MsOfficeComponents.Excel);
            Assert.Equal("excel.exe", MsOfficeHelper.GetExeFileName(MsOfficeComponents.Excel));
            Assert.Equal("winword.exe", MsOfficeHelper.GetExeFileName(MsOfficeComponents.Word));
            try
            {
                Registry.LocalMachine.CreateSubKey(subKey).SetValue("", "/opt/office/machine/excel.exe");
                Registry.CurrentUser.CreateSubKey(subKey).SetValue("", "/opt/office/user/excel.exe");
                // When both keys are present, the current-user value wins. Deleting it falls back
                // to the machine value, and with neither key the path is null.
                Assert.Equal("/opt/office/user/excel.exe", MsOfficeHelper.GetExeFilePath(MsOfficeComponents.Excel));

                Registry.CurrentUser.DeleteSubKey(subKey);
                Assert.Equal("/opt/office/machine/excel.exe", MsOfficeHelper.GetExeFilePath(MsOfficeComponents.Excel));

                Registry.LocalMachine.DeleteSubKey(subKey);
                Assert.Null(MsOfficeHelper.GetExeFilePath(MsOfficeComponents.Excel));
            }
            finally
            {
                // Passing false lets cleanup run without throwing when the try block has already
                // deleted the keys.
                Registry.CurrentUser.DeleteSubKey(subKey, false);
                Registry.LocalMachine.DeleteSubKey(subKey, false);
            }
        }

        /// <summary>
        /// The kernel32 stand-in beside the library: returns the state that the previous call left.
        /// </summary>
        [DllImport("libkernel32.so")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        [Fact]
        public void WinSysHelper_KeepsTheSystemAwake_ThenRestores()
        {
            WinSysHelper.DisableSystemSleep();
            // Calling with 0 returns the state that DisableSystemSleep left, 0x80000003.
            Assert.Equal(0x80000003u, SetThreadExecutionState(0));

            WinSysHelper.RestoreSystemSleepState();
            // Restoring leaves 0x80000000, which the next call returns.
            Assert.Equal(0x80000000u, SetThreadExecutionState(0x80000000u));
        }
    }
}
