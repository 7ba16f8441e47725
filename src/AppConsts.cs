/*
 * Holds fixed application values, such as scan-step markers, channel, cycle and raw-fluorescence
 * counts, the baseline cycle range and a few label strings. Three properties are computed on each
 * read from other settings. ServiceListenPort comes from TcpPortConfig. DefaultGain is derived
 * from GainSettingConfig.MaxGainNum. ExperimentFileFilter is looked up through I18nHelper, with a
 * built-in fallback.
 */
using System;

namespace Qualero.LineGene
{
    public static class AppConsts
    {
        /// <summary>
        /// 扫描所有荧光
        /// </summary>
        public const int USE_FIRST_SCAN_STEP = -1;
        /// <summary>
        /// 仅扫描最后荧光
        /// </summary>
        public const int USE_LAST_SCAN_STEP = -2;
        public readonly static int MinSamplingPointCount = 5;
        public readonly static byte ChannelCount = 8;

        #region 基线cycle
        public struct Baseline
        {
            public readonly static byte StartCycle = 3;
            public readonly static byte EndCycle = 15;
        }
        #endregion

        public readonly static byte RawFlrCount = 11;
        public readonly static int RoomTemp = 25;

        /// <summary>
        /// Tcp端口，
        /// </summary>
        public static int ServiceListenPort
        {
            get
            {
                // The port is read from TcpPortConfig on every access, so it follows any change
                // made there after startup.
                return TcpPortConfig.Tcp_Port;
            }
        }

        /// <summary>
        /// 默认光强，
        /// GainZoom之前
        /// </summary>
        public static byte DefaultGain
        {
            get
            {
                // Caps the default gain at 7. For example, a MaxGainNum of 20 gives 7 and a
                // MaxGainNum of 5 gives 5.
                if (GainSettingConfig.MaxGainNum >= 7)
                    return 7;
                return (byte)GainSettingConfig.MaxGainNum;
            }
        }

        /// <summary>
        /// .fqd
        /// </summary>
        public static String ExperimentFileFilter
        {
            get
            {
                String filter = I18nHelper.GetMessageIfCannotFoundReturnNull("PcrFileFilter.All");
                // A null result means no registered message provider knows the key, so the
                // built-in filter string is used instead.
                if (filter == null)
                    filter = "fqd file（*.fqd）|*.fqd";
                return filter;
            }
        }

        public static readonly String GOI = "GOI";
        public static readonly String HKG = "HKG";

        public static readonly String DefaultPassiveReferenceDyeName = "ROX";

        /// <summary>
        /// FQD1.2,
        /// CT为拐点次数
        /// </summary>
        public readonly static Byte MaxCycleCount = 255;

        /// <summary>
        /// 仪器软件版本
        /// </summary>
        public static int InstrumentVersion { get; set; }


    }
}
