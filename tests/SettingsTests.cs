/*
 * Writes small key=value files to a temporary directory and loads them through the instrument
 * setting classes. The tests check the static values those classes expose, decimal parsing that
 * does not depend on culture, and the defaults kept for missing files and out-of-range values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class SettingsTests : TempDirTest
    {
        private string Write(params string[] lines)
        {
            // A fresh GUID name on each call keeps every written file separate.
            string path = Path.Combine(this.Dir, Guid.NewGuid().ToString("N") + ".cfg");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void InstrumentSettings_AreReadFromKeyValueFiles()
        {
            // A # comment line and spaces around = are tolerated, and AppConsts.ServiceListenPort
            // reads the port just loaded.
            TcpPortConfig.SetTcpPort(this.Write("# port", "tcp_port = 40001"));
            Assert.Equal(40001, AppConsts.ServiceListenPort);

            Assert.False(AutoScanConfig.IsAutoScan(this.Write("auto_scan=False")));

            CalculateConfig.SetThreshold(this.Write("min_threshold=50.5", "max_threshold=400", "flr_start_end_diff=250"));
            Assert.Equal(new[] { 50.5, 400, 250 }, new[] { CalculateConfig.MinThreshold, CalculateConfig.MaxThreshold, CalculateConfig.FlrStartEndDiff });

            GainSettingConfig.SetGainConfig(this.Write("GainZoom=1.5", "AddGainValuePer3Cycle=1", "CrosstalkStartCycleGain=40",
                "BaselineStartCycleGain=31", "MaxGainNum=10", "SerialNo=LG-0042"));
            Assert.Equal(1.5, GainSettingConfig.GainZoom);
            Assert.Equal(new[] { 1, 40, 31, 10 }, new[] { GainSettingConfig.AddGainValuePer3Cycle, GainSettingConfig.CrosstalkStartCycleGain,
                GainSettingConfig.BaselineStartCycleGain, GainSettingConfig.MaxGainNum });
            Assert.Equal("LG-0042", GainSettingConfig.SerialNo);
            // AppConsts.DefaultGain reads 7 once this gain file is loaded.
            Assert.Equal(7, AppConsts.DefaultGain);

            ProgramInfoConfig.SetInstallDevice(this.Write("install_device=1"));
            Assert.Equal(1, ProgramInfoConfig.Install_device);
        }

        [Fact]
        public void DecimalSettings_ReadAlikeUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, yet the values below use a point and
            // must still read the same.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                GainSettingConfig.SetGainConfig(this.Write("GainZoom=1.5"));
                CalculateConfig.SetThreshold(this.Write("min_threshold=50.5", "max_threshold=400.5", "flr_start_end_diff=250.5"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // These are asserted after the culture is restored, so only the parsing happened under
            // de-DE.
            Assert.Equal(1.5, GainSettingConfig.GainZoom);
            Assert.Equal(new[] { 50.5, 400.5, 250.5 }, new[] { CalculateConfig.MinThreshold, CalculateConfig.MaxThreshold, CalculateConfig.FlrStartEndDiff });
        }

        [Fact]
        public void MissingFilesAndBadValues_GiveDefaults()
        {
            string missing = Path.Combine(this.Dir, "missing.cfg");
            TcpPortConfig.SetTcpPort(this.Write("tcp_port=40001"));
            // A missing file resets the port to 32145 even after 40001 was loaded, and a
            // non-numeric value does the same.
            TcpPortConfig.SetTcpPort(missing);
            Assert.Equal(32145, TcpPortConfig.Tcp_Port);
            TcpPortConfig.SetTcpPort(this.Write("tcp_port=abc"));
            Assert.Equal(32145, TcpPortConfig.Tcp_Port);

            Assert.True(AutoScanConfig.IsAutoScan(missing));
            // Auto scan stays on for a missing file and for the value no.
            Assert.True(AutoScanConfig.IsAutoScan(this.Write("auto_scan=no")));

            ProgramInfoConfig.SetInstallDevice(this.Write("install_device=5"));
            // An install_device of 5 falls back to 0.
            Assert.Equal(0, ProgramInfoConfig.Install_device);
        }

        [Fact]
        public void Thresholds_MinAboveMax_AreReset()
        {
            CalculateConfig.SetThreshold(this.Write("min_threshold=300", "max_threshold=200", "flr_start_end_diff=250"));

            // With min above max, the minimum falls back to 100 while max and the difference keep
            // their values.
            Assert.Equal(new double[] { 100, 200, 250 }, new[] { CalculateConfig.MinThreshold, CalculateConfig.MaxThreshold, CalculateConfig.FlrStartEndDiff });
        }

        /// <summary>
        /// Each failing row breaks one rule, and all four values come back as 2, 46, 30 and 20. The
        /// last row passes with step 1, crosstalk 45 and 50 gains, and the baseline stays 30.
        /// </summary>
        [Theory]
        [InlineData("MaxGainNum=5", 2, 46, 30, 20)]                                           // fewer than 7 gains
        [InlineData("CrosstalkStartCycleGain=20", 2, 46, 30, 20)]                             // crosstalk below baseline
        [InlineData("CrosstalkStartCycleGain=45", 2, 46, 30, 20)]                             // odd distance for step 2
        [InlineData("MaxGainNum=40", 2, 46, 30, 20)]                                          // last gain above 100
        [InlineData("AddGainValuePer3Cycle=3", 2, 46, 30, 20)]                                // step only 1 or 2
        [InlineData("AddGainValuePer3Cycle=1\nCrosstalkStartCycleGain=45\nMaxGainNum=50", 1, 45, 30, 50)]
        public void GainSettings_RangeRules(string lines, int add, int crosstalk, int baseline, int maxGain)
        {
            // Each \n in the data becomes its own line of the file.
            GainSettingConfig.SetGainConfig(this.Write(lines.Split('\n')));

            Assert.Equal(new[] { add, crosstalk, baseline, maxGain }, new[] { GainSettingConfig.AddGainValuePer3Cycle,
                GainSettingConfig.CrosstalkStartCycleGain, GainSettingConfig.BaselineStartCycleGain, GainSettingConfig.MaxGainNum });
        }
    }
}
