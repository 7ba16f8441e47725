/*
 * Holds three numeric thresholds used by the dynamic threshold calculation and loads them from a
 * key=value UTF-8 text file. SetThreshold first restores the defaults: max 200, min 100 and
 * start/end difference 300. It then overrides each recognised key found in the file, parsing with
 * the invariant culture so '.' is the decimal separator on any locale. A parse error stops
 * reading, keeps the values already set and is logged. The finally block then checks that
 * MinThreshold does not exceed MaxThreshold.
 */
using System;
using System.Globalization;
using System.Text;
using System.IO;
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene
{
    //动态域值使用的参数
    public static class CalculateConfig
    {

        static Qualero.LineGene.Commons.Log.ILogger logger = LogManager.GetCurrentClassLogger();

        private static double _maxThreshold;
        private static double _minThreshold;
        private static double _flrstartenddiff;
        public static double MaxThreshold
        {
            get { return _maxThreshold; }
            set { _maxThreshold = value; }
        }
        public static double MinThreshold
        {
            get { return _minThreshold; }
            set { _minThreshold = value; }
        }
        public static double FlrStartEndDiff
        {
            get { return _flrstartenddiff; }
            set { _flrstartenddiff = value; }
        }

        private static void SetDefaultThreshold()
        {
            MaxThreshold = 200;
            MinThreshold = 100;
            FlrStartEndDiff = 300;
        }

        public static void SetThreshold(string path)
        {
            try
            {
                // Defaults are set first, so a missing file, an absent key or an early exception
                // still leaves every threshold with a value.
                SetDefaultThreshold();
                if (File.Exists(path))
                {
                    string[] contextAry = File.ReadAllLines(path, Encoding.UTF8);
                    foreach (string s in contextAry)
                    {
                        // Each line is split at its first '='. If a key appears more than once,
                        // the last line that parses wins, because each match assigns again.
                        int idx = s.IndexOf('=');
                        if (idx > 0)
                        {
                            string key = s.Substring(0, idx).Trim();
                            string val = s.Substring(idx + 1).Trim();
                            if (key == "min_threshold")
                            {
                                if (val == null)
                                {
                                    MinThreshold = 100;
                                }
                                else
                                {
                                    MinThreshold = Convert.ToDouble(val, CultureInfo.InvariantCulture);
                                }
                            }
                            else if (key == "max_threshold")
                            {
                                if (val == null)
                                {
                                    MaxThreshold = 200;
                                }
                                else
                                {
                                    MaxThreshold = Convert.ToDouble(val, CultureInfo.InvariantCulture);
                                }
                            }
                            else if (key == "flr_start_end_diff")
                            {
                                if (val == null)
                                {
                                    FlrStartEndDiff = 300;
                                }
                                else
                                {
                                    FlrStartEndDiff = Convert.ToDouble(val, CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
            }
            finally
            {
                // This check runs even after a parse error. For example, min 300 and max 200
                // resets both to 100 and 200, while equal values are kept.
                if (MinThreshold > MaxThreshold)
                {
                    MinThreshold = 100;
                    MaxThreshold = 200;
                    logger.Error("MinThreshold must be less than MaxThreshold");
                }
            }
        }
    }
}
