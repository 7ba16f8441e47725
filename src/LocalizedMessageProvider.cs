/*
 * Stores localized messages in a name-to-text dictionary and fills it from UTF-8 name = value
 * text. The text comes from a single stream or from every embedded resource whose name ends in
 * .messages. Backslash escapes in each value become real characters before storing. Each
 * SetMessage call raises MessageChanged with the name, the text and the source. A later entry with
 * the same name replaces an earlier one, so the reading order decides which text is kept.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;

namespace Qualero.LineGene
{
    /// <summary>
    /// 编码须为UTF8
    /// </summary>
    public class LocalizedMessageProvider : ILocalizedMessageProvider
    {
        //用于支持数据绑定
        public class MessageItem
        {
            public String Name { get; private set; }
            public String Message { get; private set; }
            public String Source { get; private set; }
            public MessageItem(String name, String message, String source)
            {
                this.Name = name; this.Message = message; this.Source = source;
            }
        }
        /// <summary>
        /// The event is raised with a null sender. A removed message is reported with a null
        /// Message.
        /// </summary>
        public event EventHandler<CustomEventArgs<MessageItem>> MessageChanged;

        private Dictionary<String, String> _messages = new Dictionary<String, String>();

        #region ILocalizedMessageProvider Members
        public IEnumerable<String> AllMsgNames { get { return _messages.Keys; } }

        public virtual void SetMessage(String name, String message, String source = null)
        {
            // A null message removes the entry, so GetMessage then returns null for that name and
            // I18nHelper moves on to the next provider.
            if (message == null)
                _messages.Remove(name);
            else
                _messages[name] = message;
            // 触发消息变更事件
            this.OnMessageChanged(new MessageItem(name, message, source));
        }
        public String GetMessage(String name)
        {
            if( _messages.ContainsKey( name ) )
                return _messages[ name ];
            return null;
        }
        #endregion

        /// <summary>
        /// 从消息文件注册消息。
        /// 消息语法：（如果是非windows 换行都用\n,这样保证在数据库中仍然是\n）
        ///     消息 = (#注释 | 消息行)*
        ///     消息行 = \S+\s*=\s*(\S+[\t ]*)*(\s*\\\s*)*\r?\n
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="source"></param>
        public void Registry(StreamReader reader, String source = null)
        {
            while (!reader.EndOfStream)
            {
                // Leading tabs, spaces and ideographic spaces are removed before the '#' check.
                // Lines starting with '#', blank lines and lines without an '=' after at least one
                // character are skipped. The value keeps its trailing whitespace.
                string line = reader.ReadLine().TrimStart(new char[] { '\t', ' ', '　' });
                int k = line.IndexOf('=');
                if (!line.StartsWith("#") && k >= 1)
                {
                    String name = line.Substring(0, k).Trim();
                    String value = line.Substring(k + 1).TrimStart('\t', ' ');
                    this.SetMessage(name, FormatValue(value), source);
                }
            }
        }

        /// <summary>
        /// 注册嵌入资源中的所有xx.messages文件中的消息
        /// </summary>
        /// <param name="includeEmbedMessageFileAssembly"></param>
        /// <param name="filter2sort">
        /// 默认null： 把"*.messages"文件按名字排序
        /// 非null： 自行过滤和排序
        /// </param>
        public void Registry(Assembly includeEmbedMessageFileAssembly, Action<List<String>> filter2sort = null)
        {
            string[] resNames = includeEmbedMessageFileAssembly.GetManifestResourceNames();
            List<String> msgFiles = new List<String>();
            foreach (string f in resNames)
            {
                // The match ignores letter case, so a resource ending in .Messages is included
                // too.
                if (Path.GetFileName(f.ToLower()).EndsWith(".messages"))
                    msgFiles.Add(f);
            }
            // By default the names are sorted with the string comparer. A file that sorts later
            // overrides same-named messages from earlier files.
            if (filter2sort == null)
                msgFiles.Sort();
            else
                filter2sort(msgFiles);

            foreach (string f in msgFiles)
            {
                // Each resource stream is disposed with its reader, and the resource name becomes
                // the source reported in MessageChanged.
                using (StreamReader reader = new StreamReader(includeEmbedMessageFileAssembly.GetManifestResourceStream(f), Encoding.UTF8))
                    Registry(reader, f);
            }
        }
        /// <summary>
        /// 对取到的消息进行格式化。处理"\\" "\n "\t" 特殊字符。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private String FormatValue(String value)
        {
            StringBuilder sb = new StringBuilder(value);
            // The loop scans character pairs. A doubled backslash collapses to one, and the loop
            // steps past it so it cannot start another escape. Backslash-n and backslash-t become
            // a newline and a tab, and any other backslash pair stays as it is. For example, a,
            // two backslashes, n, b becomes a, one backslash, n, b, not a newline.
            for (int i = 0; i < sb.Length - 1; i++)
            {
                if (sb[i] == '\\')
                {
                    if (sb[i + 1] == '\\')
                        sb.Remove(i, 1);  //将"\\"换为"\"
                    else
                    {
                        string flag = sb[i] + sb[i + 1].ToString();
                        if ("\\n" == flag)
                        {
                            sb.Remove(i, 2);
                            sb.Insert(i, "\n");
                        }
                        else if ("\\t" == flag)
                        {
                            sb.Remove(i, 2);
                            sb.Insert(i, "\t");
                        }
                    }
                }
            }
            return sb.ToString();
        }
        protected virtual void OnMessageChanged(MessageItem msg)
        {
            if (this.MessageChanged != null)
                this.MessageChanged( null, new CustomEventArgs<MessageItem>( msg ) );
        }
    }
}
