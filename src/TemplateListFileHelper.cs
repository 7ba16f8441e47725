/*
 * Maintains template_list.cfg in a template directory, with one comma-separated line per template:
 * category, template name, file path and, for entries added through UpdateTemplateListFile_Add, a
 * plate type. Each update reloads the file and drops blank lines and entries whose file no longer
 * exists. It then optionally adds or replaces one entry, adds an entry for each unlisted file in
 * the directory's immediate subfolders, sorts the lines and writes them back. Both update methods
 * run under one static lock; GetFileContent only prunes and rereads the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Qualero.LineGene
{
    /// <summary>
    /// 标准文件列表文件帮助类
    /// </summary>
    public class TemplateListFileHelper
    {
        /// <summary>
        /// 标准文件列表文件名
        /// </summary>
        private const string TEMPLATE_LIST_FILE = "template_list.cfg";

        /// <summary>
        /// 并发控制对象
        /// </summary>
        private static object _writeLockObj = new object();

        /// <summary>
        /// 更新标准文件列表文件
        /// </summary>
        /// <param name="tplDir"></param>
        /// <param name="relativePaths"></param>
        /// <returns></returns>
        public static void UpdateTemplateListFile_Add(string tplDir, string category, string templateName, int PlateType, string tempPath, string relativePaths)
        {
            string tplConf = Path.Combine(tplDir, TEMPLATE_LIST_FILE);
            // The read, modify and write steps all run inside the lock, so two updates in this
            // process cannot both read the same old content.
            lock (_writeLockObj)
            {
                List<string> fileContent = ClearNotExistFiles(tplConf, relativePaths);
                AddNewTemplate(category, templateName, PlateType, tempPath, fileContent);
                // Runs after the new entry is in place, so a file with the same category and name
                // is not listed twice. Its sort decides the final line order, so where
                // AddNewTemplate inserted the line does not matter.
                InsertExistFiles(tplDir, fileContent);
                File.WriteAllLines(tplConf, fileContent.ToArray(), Encoding.UTF8);
            }
        }
        private static void AddNewTemplate(string category, string templateName, int PlateType, string tempPath, List<string> fileContent)
        {
            // Matches on the first two fields using ordinal comparison; only lines with at least
            // three fields qualify.
            string findItem = fileContent.Where(x =>
            {
                string[] arr = x.Split(',');
                if (arr.Length >= 3 && arr[0].Equals(category) && arr[1].Equals(templateName))
                {
                    return true;
                }
                return false;
            }).FirstOrDefault();
            if (string.IsNullOrEmpty(findItem))
            {
                string newItem = category + "," + templateName + "," + tempPath + "," + PlateType.ToString();
                fileContent.Insert(0, newItem);
            }
            else
            {
                // IndexOf finds the first line equal to the matched text. That line is replaced in
                // place with the new path and plate type.
                int index = fileContent.IndexOf(findItem);
                fileContent[index] = category + "," + templateName + "," + tempPath + "," + PlateType.ToString();
            }
        }
        /// <summary>
        /// 更新标准文件列表文件
        /// </summary>
        /// <param name="tplDir"></param>
        /// <param name="relativePaths"></param>
        /// <returns></returns>
        public static void UpdateTemplateListFile_Del(string tplDir, string relativePaths)
        {
            string tplConf = Path.Combine(tplDir, TEMPLATE_LIST_FILE);
            lock (_writeLockObj)
            {
                List<string> fileContent = ClearNotExistFiles(tplConf, relativePaths);
                InsertExistFiles(tplDir, fileContent);
                File.WriteAllLines(tplConf, fileContent.ToArray(), Encoding.UTF8);
            }
        }
        /// <summary>
        /// 将存在的文件插入到标准文件列表文件中
        /// </summary>
        /// <param name="tplDir"></param>
        /// <param name="fileContent"></param>
        /// <returns></returns>
        private static void InsertExistFiles(string tplDir, List<string> fileContent)
        {
            // Only one level is scanned. Files directly in tplDir, such as template_list.cfg
            // itself, and files in deeper folders are not listed.
            string[] dirs = Directory.GetDirectories(tplDir);
            foreach (string dir in dirs)
            {
                string[] files = Directory.GetFiles(dir);
                foreach (string file in files)
                {
                    // The category is the name of the subfolder.
                    string cgName = Path.GetFileName(dir);
                    string tpName = null;
                    // The template name is the file name with every dot-separated part equal to
                    // fqt removed. Example: Plate96.fqt gives Plate96 and a.b.fqt gives a.b, while
                    // files of other types keep their full name, such as notes.txt.
                    List<string> nameParts = Path.GetFileName(file).Split('.').ToList();
                    for (int i = 0; i < nameParts.Count; i++)
                    {
                        if (nameParts[i] != "fqt")
                        {
                            if (i == 0)
                            {
                                tpName += nameParts[0];
                            }
                            else
                            {
                                tpName += "." + nameParts[i];
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(fileContent.Where(x =>
                    {
                        string[] arr = x.Split(',');
                        if (arr.Length >= 3 && arr[0].Equals(cgName) && arr[1].Equals(tpName))
                        {
                            return true;
                        }
                        return false;
                    }).FirstOrDefault()))
                    {
                        StringBuilder info = new StringBuilder();
                        info.Append(cgName).Append(',');
                        info.Append(tpName).Append(',');
                        // The stored path is the one returned by Directory.GetFiles, which starts
                        // with tplDir. These lines have three fields and no plate type.
                        info.Append(file);
                        fileContent.Insert(0, info.ToString());
                    }
                }
            }
            // List.Sort compares whole lines with the default culture-sensitive comparison, so the
            // order follows the category text first.
            fileContent.Sort();
        }
        /// <summary>
        /// 清理不存在的文件列表条目
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static List<string> ClearNotExistFiles(string filePath, string relativePaths)
        {
            List<string> fileContent;
            if (File.Exists(filePath))
            {
                fileContent = File.ReadAllLines(filePath).ToList();
                if (fileContent.Count > 0)
                {
                    // Walking backward means a RemoveAt does not cause the element after it to be
                    // skipped.
                    for (int i = fileContent.Count - 1; i >= 0; i--)
                    {
                        if (string.IsNullOrEmpty(fileContent[i]))
                        {
                            fileContent.RemoveAt(i);
                            continue;
                        }
                        string[] fields = fileContent[i].Split(',');
                        // The path is checked relative to relativePaths, and Path.Combine returns
                        // an absolute third field unchanged. Lines with fewer than three fields
                        // are kept.
                        if (fields.Count() >= 3 && !File.Exists(Path.Combine(relativePaths, fields[2])))
                        {
                            fileContent.RemoveAt(i);
                        }
                    }
                }

            }
            else
            {
                // A missing list file starts as an empty list, so the next update creates the
                // file.
                fileContent = new List<string>();
            }
            return fileContent;
        }
        /// <summary>
        /// 获取标准文件列表文件内容
        /// </summary>
        /// <param name="tplDir"></param>
        /// <param name="relativePaths"></param>
        /// <returns></returns>
        public static List<string> GetFileContent(string tplDir, string relativePaths)
        {
            string tplConf = Path.Combine(tplDir, TEMPLATE_LIST_FILE);
            if (!Directory.Exists(tplDir))
            {
                Directory.CreateDirectory(tplDir);
            }
            List<string> fileContent = null;
            List<string> files = ClearNotExistFiles(tplConf, relativePaths);
            // The pruned content is written even when nothing changed, which creates the file if
            // it did not exist; the method then returns what it reads back. Unlike the update
            // methods, it does not add files found on disk.
            File.WriteAllLines(tplConf, files.ToArray(), Encoding.UTF8);
            if (File.Exists(tplConf))
            {
                fileContent = File.ReadAllLines(tplConf).ToList();
            }
            return fileContent;
        }
    }
}
