/*
 * Checks the helpers that keep colours and the text font in XML files under the application's base
 * directory, and the colour table kept in a SQLite database. Each settings test sets a value on
 * one instance, then builds a second one through its constructor, public or not. A matching value
 * on the second instance shows the value was written to the file and read back. The database tests
 * run on a copy of Color.sqlite in a temporary folder that is made the current directory. Each one
 * closes the shared connection at the end, so the next test starts on its own copy.
 */
using System;
using System.Drawing;
using System.IO;
using DataHelper;
using SystemTool;
using Xunit;

namespace Tests
{
    public class DataHelperTests
    {
        // A fresh settings object reads its file anew.
        static T Fresh<T>() { return (T)Activator.CreateInstance(typeof(T), true); }

        [Fact]
        public void ColorsAreSavedAndLoaded()
        {
            var colors = Fresh<ColorH>();
            colors.ResultColor = Color.FromArgb(255, 10, 20, 30);
            // The value is read from a second instance, so an equal colour proves both the save
            // and the load.
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), Fresh<ColorH>().ResultColor.ToArgb());
            Assert.Contains("result", File.ReadAllText(AppRunInfo.BaseDirectory.TrimEnd('\\') + "/color.xml"));
        }

        [Fact]
        public void FontIsSavedAndLoaded()
        {
            var fonts = Fresh<FontHelper>();
            fonts.TextFont = new Font(FontFamily.GenericSansSerif, 17f);
            Assert.Equal(17f, Fresh<FontHelper>().TextFont.Size);
            // A file of another layout is rebuilt with the default font.
            File.WriteAllText(AppRunInfo.BaseDirectory.TrimEnd('\\') + "/font.xml", "<font><emSize Name=\"emSize\" Value=\"9\" /></font>");
            // Getting 12 rather than the file's 9 shows the file's value was not taken.
            Assert.Equal(12f, Fresh<FontHelper>().TextFont.Size);
        }

        /// <summary>Runs the steps on a fresh copy of the colour database.</summary>
        static void WithColorDatabase(Action steps)
        {
            // A random folder name keeps each test's copy apart from the others.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppRunInfo.BaseDirectory.TrimEnd('\\'), "Color.sqlite"), Path.Combine(folder, "Color.sqlite"));
            string before = Environment.CurrentDirectory;
            // The steps run with the copy's folder as current directory, and the shipped file is
            // only copied, never changed.
            Environment.CurrentDirectory = folder;
            try
            {
                steps();
            }
            finally
            {
                // The connection is closed in finally, so it is released even when an assertion
                // fails, and this happens before the directory is restored.
                ColorHelper.CloseConnector();
                Environment.CurrentDirectory = before;
            }
        }

        [Fact]
        public void ColorTableInsertGetUpdateDelete()
        {
            WithColorDatabase(() =>
            {
                // GetColors gives null, not an empty array, when the table holds no row.
                Assert.Null(ColorHelper.GetColors());
                Assert.True(ColorHelper.InsertColor("1", "2", "3", "4"));
                Assert.Equal(new[] { "1", "2", "3", "4" }, ColorHelper.GetColors());
                Assert.True(ColorHelper.Update_ResultColor("30"));
                Assert.True(ColorHelper.Update_CommColor("10"));
                // Update_CommColor changes the first of the four values and Update_ResultColor the
                // third, so 1,2,3,4 becomes 10,2,30,4.
                Assert.Equal(new[] { "10", "2", "30", "4" }, ColorHelper.GetColors());
                // DeleteToEmpty is called on an instance, while the other calls are static.
                Assert.True(new ColorHelper().DeleteToEmpty());
                Assert.Null(ColorHelper.GetColors());
            });
        }

        [Fact]
        public void ColorIsWrittenAfterTheConnectionIsClosed()
        {
            WithColorDatabase(() =>
            {
                Assert.True(new ColorHelper().DeleteToEmpty());
                Assert.True(ColorHelper.InsertColor("1", "2", "3", "4"));
                Assert.NotNull(ColorHelper.GetColors());
                // An update made after the connection is closed must still succeed, and the
                // following read must see it.
                ColorHelper.CloseConnector();
                Assert.True(ColorHelper.Update_ResultColor("30"));
                Assert.Equal("30", ColorHelper.GetColors()[2]);
            });
        }
    }
}
