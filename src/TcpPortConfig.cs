/*
 * Holds the application's TCP port, which is either read from a key=value file by SetTcpPort or
 * assigned directly. SetTcpPort always starts from the default, so a missing file, a missing key
 * or a bad value leaves 32145. Until SetTcpPort or the setter runs, the port is 0.
 */
using Qualero.LineGene.Commons.Log;
using System;
using System.Text;
using System.IO;
namespace Qualero.LineGene
{
    /// <summary>
    /// TCP端口配置类，通讯的端口，默认端口32145
    /// </summary>
    public static class TcpPortConfig
    {
        /// <summary>
        /// Created during type initialization. The caller frame at that point is this class's
        /// static constructor, so the logger is named after TcpPortConfig.
        /// </summary>
        private static ILogger logger = LogManager.GetCurrentClassLogger();
        private static int _tcp_Port;
        /// <summary>
        /// TCP端口，原32144， 新32145
        /// </summary>
        public static int Tcp_Port
        {
            get { return TcpPortConfig._tcp_Port; }
            set { TcpPortConfig._tcp_Port = value; }
        }

        #region 设置TCP端口
        /// <summary>
        /// 恢复默认端口32145
        /// </summary>
        private static void SetDefaultTcp()
        {
            _tcp_Port = 32145;
        }

        /// <summary>
        /// 设置tcp端口，从文件中读取
        /// </summary>
        /// <param name="path"></param>
        public static void SetTcpPort(string path)
        {
            try
            {
                // Reset first so that a port from an earlier call does not survive.
                SetDefaultTcp();
                if (File.Exists(path))
                {
                    string[] contextAry = File.ReadAllLines(path, Encoding.UTF8);
                    foreach (string s in contextAry)
                    {
                        int idx = s.IndexOf('=');
                        // Lines without '=', or starting with it, are ignored.
                        if (idx > 0)
                        {
                            string key = s.Substring(0, idx).Trim();
                            string val = s.Substring(idx + 1).Trim();
                            // The key must match exactly after trimming, including case, and the
                            // first tcp_port line wins. Example: " tcp_port = 40000 " sets the
                            // port to 40000.
                            if (key == "tcp_port")
                            {
                                if (val != null) _tcp_Port = System.Convert.ToInt32(val);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read and parse errors are logged by message only, and the default set above
                // stays in place.
                logger.Error(ex.Message);
            }
        }
        #endregion
    }
}
