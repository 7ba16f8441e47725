/*
 * Reads the install_device setting from a key=value UTF-8 text file into a static property,
 * defaulting to 0. After loading, the value is always 0 or 1.
 */
using System;
using System.Text;
using System.IO;
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene
{
    public static class ProgramInfoConfig
    {
        static Qualero.LineGene.Commons.Log.ILogger logger = LogManager.GetCurrentClassLogger();

        private static int _install_device;
        public static int Install_device
        {
            get { return _install_device; }
            set { _install_device = value; }
        }

        private static void SetDefaultInstallDevice()
        {
            Install_device = 0;
        }

        public static void SetInstallDevice(string path)
        {
            try
            {
                // The default is set before reading, so a missing file or an absent key gives 0.
                SetDefaultInstallDevice();
                if (File.Exists(path))
                {
                    string[] contextAry = File.ReadAllLines(path, Encoding.UTF8);
                    foreach (string s in contextAry)
                    {
                        int idx = s.IndexOf('=');
                        if (idx > 0)
                        {
                            string key = s.Substring(0, idx).Trim();
                            // Lines are split at the first '=' and both sides are trimmed. If the
                            // key appears more than once, the last line that parses wins.
                            string val = s.Substring(idx + 1).Trim();
                            if (key == "install_device")
                            {
                                if (val == null)
                                {
                                    Install_device = 0;
                                }
                                else
                                {
                                    // Non-numeric text makes Convert.ToInt32 throw. The catch logs
                                    // it, and the finally block still runs.
                                    Install_device = Convert.ToInt32(val);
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
                // Out-of-range values such as 2 or -1 are forced back to 0, even after an error.
                if (Install_device != 0 && Install_device != 1)
                {
                    Install_device = 0;
                }
            }
        }
    }
}
