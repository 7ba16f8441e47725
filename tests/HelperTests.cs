/*
 * Feeds small inputs to the CSV reader and writer, the array, string and encoding helpers, the DES
 * and MD5 helpers and the property copier, and asserts the exact results.
 */
using System;
using System.IO;
using System.Text;
using Qualero.LineGene.Commons;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class HelperTests
    {
        [Fact]
        public void CsvReader_ReadsQuotedMultilineAndCommentedRows()
        {
            // A blank line and a comment line come first, then a quoted comma, doubled quotes and
            // a quoted field that spans a line break.
            string text = "\r\n# comment\r\nname,\"a,b\",\"say \"\"hi\"\"\"\r\n1,\"line1\r\nline2\",3\r\n";
            CsvReader reader = new CsvReader(new StringReader(text)) { CommentLineStart = "#" };

            Assert.Equal(new[] { "name", "a,b", "say \"hi\"" }, reader.ReadLine());
            Assert.Equal(new[] { "1", "line1\r\nline2", "3" }, reader.ReadLine());
            // The trailing line break yields no extra row, and RowNumber counts only the two data
            // rows.
            Assert.Null(reader.ReadLine());
            Assert.Equal(2, reader.RowNumber);
        }

        [Fact]
        public void CsvReader_UsesOtherWrapAndSeparatorChars()
        {
            // The wrap character comes before the separator. With no CommentLineStart set, a #
            // line is data, and a trailing separator gives an empty last field.
            CsvReader reader = new CsvReader(new StringReader("x;'a;b';\n#not a comment\n"), '\'', ';');

            Assert.Equal(new[] { "x", "a;b", "" }, reader.ReadLine());
            Assert.Equal(new[] { "#not a comment" }, reader.ReadLine());
        }

        [Fact]
        public void CsvWriter_WrapsOnlyWhatNeedsIt_OrAll()
        {
            StringWriter text = new StringWriter();
            CsvWriter writer = new CsvWriter(text);
            writer.WriteLine(new[] { "a", "b,c", "say \"hi\"", "", "l1\nl2" });
            writer.WriteLine(new[] { "z" });
            // Only fields that hold a separator, a quote or a line break are wrapped, and inner
            // quotes are doubled. Empty fields stay bare, and no line break follows the last line.
            Assert.Equal("a,\"b,c\",\"say \"\"hi\"\"\",,\"l1\nl2\"" + Environment.NewLine + "z", text.ToString());

            StringWriter all = new StringWriter();
            // With true, every non-empty field is wrapped, but the empty one stays bare.
            new CsvWriter(all, true).WriteLine(new[] { "a", "", "b" });
            Assert.Equal("\"a\",,\"b\"", all.ToString());
        }

        [Fact]
        public void ArrayHelper_ComparesConvertsAndClones()
        {
            int[][] jagged = ArrayHelper.Initalize<int>(2, 3);
            jagged[1][2] = 7;
            int[,] block = ArrayHelper.Convert1(jagged);
            Assert.Equal(7, block[1, 2]);
            Assert.True(ArrayHelper.AreEqual(jagged, ArrayHelper.Convert2(block)));

            int[][][] cube = ArrayHelper.Convert2(new int[2, 2, 2] { { { 1, 2 }, { 3, 4 } }, { { 5, 6 }, { 7, 8 } } });
            int[][][] copy = ArrayHelper.DeepClone(cube);
            Assert.True(ArrayHelper.AreEqual(cube, copy));
            // Changing the clone leaves the original intact, so the inner arrays are copied too.
            copy[1][1][1] = 0;
            Assert.False(ArrayHelper.AreEqual(cube, copy));
            Assert.Equal(8, ArrayHelper.Convert1(cube)[1, 1, 1]);
        }

        [Fact]
        public void ArrayHelper_TreatsNullAsEmpty_AndEmptyConvertsToNull()
        {
            Assert.True(ArrayHelper.AreEqual<int>(null, new int[0]));
            Assert.False(ArrayHelper.AreEqual(new[] { 1 }, new[] { 1, 2 }));
            Assert.True(ArrayHelper.AreEqual<string>((string)null, null));
            // An empty jagged array, or one whose only inner array is empty, converts to null.
            Assert.Null(ArrayHelper.Convert1(new int[0][]));
            Assert.Null(ArrayHelper.Convert1(new int[1][][] { new int[0][] }));
        }

        [Fact]
        public void StringHelper_FindsPrefix_AndBlankText()
        {
            // null and empty entries are skipped. Without a common start the prefix is empty, and
            // with no entries it is null.
            Assert.Equal("FAM-", StringHelper.GetPrefix(new[] { "FAM-1", null, "", "FAM-12", "FAM-2" }));
            Assert.Equal("", StringHelper.GetPrefix(new[] { "FAM", "ROX" }));
            Assert.Null(StringHelper.GetPrefix(new string[0]));
            // Only spaces and backspaces count as blank.
            Assert.True(StringHelper.IsNullOrEmptyOrBackspace(" \b\b "));
            Assert.False(StringHelper.IsNullOrEmptyOrBackspace("a\b"));
        }

        [Fact]
        public void EncodingHelper_FallsBackWhenNameIsUnknown()
        {
            Assert.Equal(Encoding.UTF8.WebName, EncodingHelper.GetEncoding("utf-8", Encoding.ASCII).WebName);
            // An unknown name returns the very fallback instance that was passed in.
            Assert.Same(Encoding.ASCII, EncodingHelper.GetEncoding("no-such-charset", Encoding.ASCII));
        }

        [Fact]
        public void EncryptionHelper_HashesEncryptsAndKeepsBadInput()
        {
            EncryptionHelper helper = new EncryptionHelper();
            string key = helper.GetRandomString();
            Assert.Equal(16, key.Length);
            // Keys are 16 characters long, each from char 93 to char 253.
            Assert.All(key, ch => Assert.InRange(ch, (char)93, (char)253));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", helper.Md5Encrypt("abc"));

            string secret = helper.EncryptDES("LineGene 9600");
            Assert.NotEqual("LineGene 9600", secret);
            Assert.Equal("LineGene 9600", helper.DecryptDES(secret));
            // Input that is not Base64 comes back unchanged.
            Assert.Equal("not base64!", helper.DecryptDES("not base64!"));
        }

        private class Settings
        {
            public int Port { get; set; }
            public bool Enabled { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void ValueTypeHelper_CopiesOnlyValueTypeProperties()
        {
            Settings target = new Settings { Name = "kept" };
            ValueTypeHelper.UpdateValueTypeProperites(new Settings { Port = 5, Enabled = true, Name = "new" }, target);

            Assert.Equal(5, target.Port);
            Assert.True(target.Enabled);
            // The int and bool properties are copied, but the string, a reference type, keeps its
            // old value.
            Assert.Equal("kept", target.Name);
        }
    }
}
