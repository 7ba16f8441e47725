/*
 * Looks up localized message text by name across the registered providers and formats it with
 * arguments. Providers are asked in list order, and the first non-null text wins. GetMessage
 * returns a name no provider knows wrapped in '#' marks. The language checks read the current
 * thread's culture name, so their results follow that thread's culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Qualero.LineGene
{
    public static class I18nHelper
    {
        /// <summary>
        /// 简体中文
        /// </summary>
        public static readonly string ZH = "zh";
        /// <summary>
        /// 美式英语
        /// </summary>
        public static readonly string EN = "en";
        /// <summary>
        /// 日本文化
        /// </summary>
        public static readonly string JA = "ja";

        private static IList<ILocalizedMessageProvider> _messageProviders = new List<ILocalizedMessageProvider>();

        /// <summary>
        /// Insert at index 0 puts each new provider at the front of the search. A provider
        /// registered later is therefore asked before earlier ones. A provider already in the list
        /// is not added again and keeps its place.
        /// </summary>
        public static void RegistryLocalizedMessageProvider(ILocalizedMessageProvider messageProvider)
        {
            // 最先加入的优先级最高（这个是为了让界面消息的文件优先于其它组件的消息）
            if (!_messageProviders.Contains(messageProvider))
                _messageProviders.Insert(0, messageProvider);
        }

        public static string GetMessage(string name, params object[] args)
        {
            String msg = GetMessageIfCannotFoundReturnNull(name);
            // With no arguments the text is returned as is, so braces in it are left alone. With
            // arguments, string.Format applies; for example, "{0} wells" with 96 gives "96 wells".
            // A missing name such as X.Y gives "#X.Y#".
            if (msg != null)
                return args.Length == 0 ? msg : string.Format(msg, args);
            return "#" + name + "#";
        }

        private class LocalizedMessageBuilder : ILocalizedMessageBuilder
        {
            public readonly string Name;
            public readonly List<object> Args = new List<object>();

            public LocalizedMessageBuilder(String name)
            {
                this.Name = name;
            }
            public ILocalizedMessageBuilder Arg(object argValue)
            {
                Args.Add(argValue);
                return this;
            }

            public ILocalizedMessageBuilder ArgName(string argName)
            {
                // ArgName looks up the argument's own localized text at the moment it is added.
                // The format text is looked up only later, in ToString.
                Args.Add(GetMessage(argName));
                return this;
            }
            public override string ToString()
            {
                String format = GetMessage(Name);
                return string.Format(format, Args.ToArray());
            }
        }

        public static ILocalizedMessageBuilder Msg(string name)
        {
            return new LocalizedMessageBuilder(name);
        }

        public static Boolean IsEnglish()
        {
            return Thread.CurrentThread.CurrentCulture.Name.StartsWith(EN);
        }
        public static Boolean IsChinese()
        {
            return Thread.CurrentThread.CurrentCulture.Name.StartsWith(ZH);
        }
        public static Boolean IsJapanese()
        {
            return Thread.CurrentThread.CurrentCulture.Name.StartsWith(JA);
        }

        /// <summary>
        /// 获取当前语言：en | zh | ja
        /// </summary>
        /// <returns></returns>
        public static String GetCurrentLangName()
        {
            // Takes the first two letters of the culture name; for example, zh-CN gives zh.
            return Thread.CurrentThread.CurrentCulture.Name.Substring(0, 2);
        }

        public static String GetMessageIfCannotFoundReturnNull(String name)
        {
            string msg = null;
            foreach (ILocalizedMessageProvider p in _messageProviders)
            {
                msg = p.GetMessage(name);
                if (msg != null)
                    return msg;
            }
            return msg;
        }

        public static string GetEnumText(Enum value)
        {
            String typeName = value.GetType().Name;
            String valName = Enum.GetName(value.GetType(), value);
            // The key is built from the enum type's short name and the member name. For example, a
            // value Red of an enum named Color looks up "Color.Red".
            return GetMessage(typeName + "." + valName);
        }
    }
}
