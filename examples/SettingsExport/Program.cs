/*
 * A command-line tool that loads localized messages and three settings files from an input folder,
 * then exports a header row and seven setting name/value pairs twice: to settings.csv, and to
 * settings.xlsx, built from a copy of the "Template" sheet in the input folder's template.xlsx.
 * Messages are registered first because the header row and every later console text come from
 * I18nHelper, and the settings files are read before the rows that use them are built. System
 * sleep is suspended for the whole run and restored in the finally block, even when a step throws.
 */
using System;
using System.IO;
using Qualero.LineGene.Commons;
using Qualero.LineGene.Commons.Excel;
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene.Examples
{
    /// <summary>
    /// Reads the instrument settings files of a folder as the LineGene program does, then writes
    /// their values to a CSV file and into a copy of the folder's template.xlsx.
    /// </summary>
    internal static class Program
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private static int Main(string[] args)
        {
            // Exactly two arguments are required; any other count prints the usage line and exits
            // with code 1 before any file is touched.
            if (args.Length != 2)
            {
                Console.WriteLine("usage: mono SettingsExport.exe <settings folder> <output folder>");
                return 1;
            }
            string input = Path.GetFullPath(args[0]);
            // CreateDirectory accepts a folder that already exists and creates one that does not,
            // so the output folder may or may not exist beforehand.
            string output = Directory.CreateDirectory(args[1]).FullName;

            WinSysHelper.DisableSystemSleep();
            try
            {
                LocalizedMessageProvider messages = new LocalizedMessageProvider();
                using (StreamReader reader = new StreamReader(Path.Combine(input, "LineGene.messages")))
                {
                    messages.Registry(reader, "LineGene.messages");
                }
                I18nHelper.RegistryLocalizedMessageProvider(messages);

                TcpPortConfig.SetTcpPort(Path.Combine(input, "tcp_port.cfg"));
                GainSettingConfig.SetGainConfig(Path.Combine(input, "gain_setting.cfg"));
                CalculateConfig.SetThreshold(Path.Combine(input, "threshold.cfg"));
                Logger.Info("Settings read from {0}", input);

                // Row 0 is the localized header; each later row pairs a setting name with its
                // value, which ToString formats under the current culture.
                string[][] rows =
                {
                    new[] { I18nHelper.GetMessage("Setting.Name"), I18nHelper.GetMessage("Setting.Value") },
                    new[] { "ServiceListenPort", AppConsts.ServiceListenPort.ToString() },
                    new[] { "SerialNo", GainSettingConfig.SerialNo },
                    new[] { "GainZoom", GainSettingConfig.GainZoom.ToString() },
                    new[] { "MaxGainNum", GainSettingConfig.MaxGainNum.ToString() },
                    new[] { "DefaultGain", AppConsts.DefaultGain.ToString() },
                    new[] { "MinThreshold", CalculateConfig.MinThreshold.ToString() },
                    new[] { "MaxThreshold", CalculateConfig.MaxThreshold.ToString() }
                };

                string csvPath = Path.Combine(output, "settings.csv");
                // StreamWriter replaces any existing settings.csv, and disposing it flushes the
                // file before its path is printed.
                using (StreamWriter writer = new StreamWriter(csvPath))
                {
                    CsvWriter csv = new CsvWriter(writer);
                    foreach (string[] row in rows)
                    {
                        csv.WriteLine(row);
                    }
                }
                Console.WriteLine(I18nHelper.GetMessage("Result.Csv", csvPath));

                string excelPath = Path.Combine(output, "settings.xlsx");
                using (ExcelWrapper excel = new ExcelWrapper(Path.Combine(input, "template.xlsx")))
                {
                    excel.Book.CopySheet("Template", "Settings");
                    excel.Book.SetActiveSheet("Settings");
                    ExcelSheet sheet = excel.Book.GetSheet("Settings");
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // Array row i goes to sheet row i + 1, so the header lands in row 1 and
                        // the seven settings in rows 2 to 8.
                        sheet.SetRowText(i + 1, rows[i]);
                    }
                    excel.Book.Save(excelPath);
                }
                Console.WriteLine(I18nHelper.GetMessage("Result.Excel", excelPath));

                Logger.Info("Settings written to {0} and {1}", csvPath, excelPath);
                Console.WriteLine(I18nHelper.GetMessage("Result.Log", typeof(Program).Assembly.Location + ".log"));
            }
            finally
            {
                WinSysHelper.RestoreSystemSleepState();
            }
            // Reached only when every step has succeeded; an exception leaves Main after the
            // finally block instead of returning a code.
            return 0;
        }
    }
}
