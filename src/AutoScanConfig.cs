/*
 * Decides whether auto scan is on by reading key=value lines from a UTF-8 text file. The answer
 * defaults to true. Only an auto_scan value of false, in any letter case, turns it off; a missing
 * file or a read error also leaves it true.
 */
using System;
using System.Text;
using System.IO;
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene
{
    public static class AutoScanConfig
    {
        static Qualero.LineGene.Commons.Log.ILogger logger = LogManager.GetCurrentClassLogger();

        private const string KEY_NAME = "auto_scan";

        public static bool IsAutoScan(string path)
        {
            bool result = true;
            try
            {
                if (File.Exists(path))
                {
                    string[] contextAry = File.ReadAllLines(path, Encoding.UTF8);
                    foreach (string s in contextAry)
                    {
                        int idx = s.IndexOf('=');
                        // A check of idx > 0 skips lines with no '=' and lines whose key would be
                        // empty. The first auto_scan line ends the search, so later lines with the
                        // same key are ignored.
                        if (idx > 0)
                        {
                            string key = s.Substring(0, idx).Trim();
                            string val = s.Substring(idx + 1).Trim();
                            if (key.Equals(KEY_NAME))
                            {
                                if (val != null && val.ToLower().Equals("false"))
                                {
                                    result = false;
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and the method still returns the default true.
                logger.Error(e.Message);
            }
            return result;
        }
    }
}
