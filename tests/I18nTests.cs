/*
 * Exercises message loading from assembly resources and from plain text, lookups with arguments
 * through I18nHelper, and language checks based on the thread culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class I18nTests
    {
        private static LocalizedMessageProvider Load(string text, string source)
        {
            LocalizedMessageProvider provider = new LocalizedMessageProvider();
            provider.Registry(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text))), source);
            return provider;
        }

        [Fact]
        public void Messages_AreRegisteredAndLookedUpWithArguments()
        {
            LocalizedMessageProvider provider = new LocalizedMessageProvider();
            List<string> changed = new List<string>();
            provider.MessageChanged += (sender, e) => changed.Add(e.Arg.Name + "@" + e.Arg.Source);
            provider.Registry(typeof(I18nTests).Assembly);
            I18nHelper.RegistryLocalizedMessageProvider(provider);

            // MessageChanged reports each registered message as name@source, where the source is
            // the resource name.
            Assert.Contains("Greeting@Qualero.LineGene.Commons.Tests.Test.messages", changed);
            Assert.Equal("Hello, Bob!", I18nHelper.GetMessage("Greeting", "Bob"));
            // A missing name comes back wrapped in # signs, or as null from the second lookup.
            Assert.Equal("#No.Such.Message#", I18nHelper.GetMessage("No.Such.Message"));
            Assert.Null(I18nHelper.GetMessageIfCannotFoundReturnNull("No.Such.Message"));
            Assert.Equal("Hello, 3!", I18nHelper.Msg("Greeting").Arg(3).ToString());
            // ArgName fills the placeholder with the text of another message, here Unit.
            Assert.Equal("Hello, copies!", I18nHelper.Msg("Greeting").ArgName("Unit").ToString());
            Assert.Equal("Yes", I18nHelper.GetEnumText(MsgBoxResult.Yes));
            // Enum texts are looked up under TypeName.Member, so an unregistered member shows as
            // #MsgBoxResult.No#.
            Assert.Equal("#MsgBoxResult.No#", I18nHelper.GetEnumText(MsgBoxResult.No));
            Assert.Equal("fqd file (*.fqd)|*.fqd", AppConsts.ExperimentFileFilter);
        }

        [Fact]
        public void MessageText_HandlesCommentsEscapesAndRemoval()
        {
            // The # line is ignored despite its =, and whitespace around the name is trimmed. \n
            // and \t become control characters and a doubled backslash becomes one backslash.
            // Lines without an = or without a name are skipped.
            LocalizedMessageProvider provider = Load("# Key = ignored\n\t Lines = first\\nsecond\\tend\\\\n\nbad line\n=no name\n", "a");
            Assert.Equal("first\nsecond\tend\\n", provider.GetMessage("Lines"));
            Assert.Equal(new[] { "Lines" }, provider.AllMsgNames);

            provider.SetMessage("Lines", null);
            // Setting a message to null removes it, and the provider then returns null rather than
            // the # form.
            Assert.Null(provider.GetMessage("Lines"));
        }

        [Fact]
        public void CurrentLanguage_FollowsTheThreadCulture()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
                Assert.Equal("zh", I18nHelper.GetCurrentLangName());
                Assert.True(I18nHelper.IsChinese());
                Assert.False(I18nHelper.IsEnglish());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }
    }
}
