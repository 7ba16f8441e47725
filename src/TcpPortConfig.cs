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
                SetDefaultTcp();
                if (File.Exists(path))
                {
                    string[] psStrs1 = File.ReadAllLines(path, Encoding.UTF8);
                    foreach (string s1 in psStrs1)
                    {
                        int size = s1.IndexOf('=');
                        if (size > 0)
                        {
                            string tempName = s1.Substring(0, size).Trim();
                            string tempVal = s1.Substring(size + 1).Trim();
                            if (tempName == "tcp_port")
                            {
                                if (tempVal != null) _tcp_Port = System.Convert.ToInt32(tempVal);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
        }
        #endregion
    }
}
