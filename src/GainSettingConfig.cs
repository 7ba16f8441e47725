/*
 * Holds gain settings in static fields and loads them from a key=value UTF-8 text file. The
 * settings are the zoom factor, the gain step, the crosstalk and baseline start gains, the gain
 * count and the serial number. SetGainConfig restores the defaults and overrides them with
 * recognised keys from the file. Its finally block then checks the combined values and restores
 * defaults for any group that breaks a rule. AppConsts.DefaultGain reads MaxGainNum from here, so
 * before a load MaxGainNum is 0 and DefaultGain returns 0.
 */
using System;
using System.Globalization;
using System.Text;
using System.IO;
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene
{
    public static class GainSettingConfig
    {
        static Qualero.LineGene.Commons.Log.ILogger logger = LogManager.GetCurrentClassLogger();

        //滴度系数
        private static double _gainZoom;
        // 目前无用
        private static int _crosstalkFlag;

        //多光强采集的增减值
        private static int _addGainValuePer3Cycle;
        //Crosstalk的起始荧光值
        private static int _crosstalkStartCycleGain;

        //基线起始
        private static int _baselineStartCycleGain;
        //意思为有多少个光强采集
        private static int _maxGainNum;
        //设备序列号
        private static string _serialNo;
        public static double GainZoom
        {
            get { return _gainZoom; }
            set { _gainZoom = value; }
        }
        public static int CrosstalkFlag
        {
            get { return _crosstalkFlag; }
            set { _crosstalkFlag = value; }
        }
        public static int AddGainValuePer3Cycle
        {
            get { return _addGainValuePer3Cycle; }
            set { _addGainValuePer3Cycle = value; }
        }
        public static int CrosstalkStartCycleGain
        {
            get { return _crosstalkStartCycleGain; }
            set { _crosstalkStartCycleGain = value; }
        }
        public static int BaselineStartCycleGain
        {
            get { return _baselineStartCycleGain; }
            set { _baselineStartCycleGain = value; }
        }
        public static int MaxGainNum
        {
            get { return _maxGainNum; }
            set { _maxGainNum = value; }
        }
        public static string SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        //设置默认光强参数
        public static void SetDefaultGain()
        {
            // The defaults are zoom 1.21, step 2, crosstalk start 46, baseline start 30 and 20
            // gains. SerialNo is not reset here and keeps any earlier value.
            GainZoom = 1.21;
            CrosstalkFlag = 0;
            AddGainValuePer3Cycle = 2;
            CrosstalkStartCycleGain = 46;
            BaselineStartCycleGain = 30;
            MaxGainNum = 20;
        }

        /// <summary>
        /// 手动配置参数
        /// </summary>
        /// <param name="path"></param>
        public static void SetGainConfig(string path)
        {
            try
            {
                // Defaults are set first, so a missing file or an absent key still leaves usable
                // values. A parse error stops reading but keeps values already read, subject to
                // the checks below.
                SetDefaultGain();
                if (File.Exists(path))
                {
                    string[] contextAry = File.ReadAllLines(path, Encoding.UTF8);
                    foreach (string s in contextAry)
                    {
                        int idx = s.IndexOf('=');
                        if (idx > 0)
                        {
                            string key = s.Substring(0, idx).Trim();
                            string val = s.Substring(idx + 1).Trim();
                            if (key == "GainZoom")
                            {
                                if (val == null)
                                {
                                    GainZoom = 1.21;
                                }
                                else
                                {
                                    // The invariant culture makes '.' the decimal separator on any
                                    // locale. The integer keys are parsed with Convert.ToInt32
                                    // instead.
                                    GainZoom = Convert.ToDouble(val, CultureInfo.InvariantCulture);
                                }
                            }
                            else if (key == "CrosstalkFlag")
                            {
                                if (val == null)
                                {
                                    CrosstalkFlag = 1;
                                }
                                else
                                {
                                    CrosstalkFlag = Convert.ToInt32(val);
                                }
                            }
                            else if (key == "AddGainValuePer3Cycle")
                            {
                                // Only 1 or 2 is accepted as the step, and any other number falls
                                // back to 2. Non-numeric text throws inside Convert.ToInt32 and
                                // ends parsing.
                                if (val != null && (Convert.ToInt32(val) == 1 || Convert.ToInt32(val) == 2))
                                {
                                    AddGainValuePer3Cycle = Convert.ToInt32(val);
                                }
                                else
                                {
                                    AddGainValuePer3Cycle = 2;
                                }
                            }
                            else if (key == "CrosstalkStartCycleGain")
                            {
                                if (val == null)
                                {
                                    CrosstalkStartCycleGain = 46;
                                }
                                else
                                {
                                    CrosstalkStartCycleGain = Convert.ToInt32(val);
                                }
                            }
                            else if (key == "BaselineStartCycleGain")
                            {
                                if (val == null)
                                {
                                    BaselineStartCycleGain = 30;
                                }
                                else
                                {
                                    BaselineStartCycleGain = Convert.ToInt32(val);
                                }
                            }
                            else if (key == "MaxGainNum")
                            {
                                if (val == null)
                                {
                                    MaxGainNum = 20;
                                }
                                else
                                {
                                    MaxGainNum = Convert.ToInt32(val);
                                }
                            }
                            else if (key == "SerialNo")
                            {
                                // The serial number is stored as trimmed text with no check.
                                SerialNo = val;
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
                // A MaxGainNum below 7 is replaced with 20. After a load, MaxGainNum is therefore
                // at least 7 and AppConsts.DefaultGain yields 7.
                if (MaxGainNum < 7)
                {
                    MaxGainNum = 20;
                    logger.Error("MaxGainNum must be greater than 7");
                }
                // The crosstalk start gain may not be lower than the baseline start gain; equal
                // values pass.
                if (CrosstalkStartCycleGain - BaselineStartCycleGain < 0)
                {
                    CrosstalkStartCycleGain = 46;
                    BaselineStartCycleGain = 30;
                    logger.Error("CrosstalkStartCycleGain must be greater than BaselineStartCycleGain");
                }
                // The gap between the two start gains must be a whole number of steps. With step
                // 2, 46 and 30 give a gap of 16, which passes. A gap of 15 fails, so both start
                // gains and the step reset. With step 1, every gap passes.
                if ((CrosstalkStartCycleGain - BaselineStartCycleGain) % AddGainValuePer3Cycle != 0)
                {
                    CrosstalkStartCycleGain = 46;
                    BaselineStartCycleGain = 30;
                    AddGainValuePer3Cycle = 2;
                    logger.Error("CrosstalkStartCycleGain divided by BaselineStartCycleGain must be even");
                }
                // The highest gain reached is the crosstalk start plus (MaxGainNum - 1) steps, and
                // it may not exceed 100. The defaults give 46 + 19 × 2 = 84. A MaxGainNum of 30
                // would give 46 + 29 × 2 = 104, so all four values reset.
                if ((CrosstalkStartCycleGain + (MaxGainNum - 1) * AddGainValuePer3Cycle) > 100)
                {
                    CrosstalkStartCycleGain = 46;
                    BaselineStartCycleGain = 30;
                    AddGainValuePer3Cycle = 2;
                    MaxGainNum = 20;
                    logger.Error("MaxGainNum multiply AddGainValuePer3Cycle add CrosstalkStartCycleGain less than 100");
                }
            }
        }
    }
}
