/*
 * Exercises IniFile on temporary files. The tests cover reading sections, keys and typed values,
 * writing values and reading them back through a new instance, defaults for missing keys, boolean
 * parsing, deletion, and the two constructor modes. Each test instance gets a fresh temp path,
 * which Dispose deletes after the test.
 */
using System;
using System.IO;
using Xunit;

namespace Ralsavel.DVRClient.EventConfigurator.Tests
{
    public class IniFileTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            File.Delete(path);
        }

        private IniFile Ini(params string[] lines)
        {
            File.WriteAllLines(path, lines);
            // With true, a missing file throws ApplicationException, as the last test shows; here
            // the file has just been written.
            return new IniFile(path, true);
        }

        [Fact]
        public void ReadsSectionsKeysAndValues()
        {
            // A value is split from its key at the first equals sign only, and spaces around it
            // are trimmed.
            var ini = Ini("[Main]", "name = Camera 1", "url = a=b=c", "count = 42", "[Other]", "x = 1");
            Assert.Equal(new[] { "Main", "Other" }, ini.GetSections());
            Assert.Equal(new[] { "name", "url", "count" }, ini.GetKeys("Main"));
            Assert.Equal("a=b=c", ini.GetKeysAndValues("Main")["url"]);
            Assert.Equal("Camera 1", ini.GetString("Main", "name"));
            Assert.Equal(42, ini.GetInteger("Main", "count", 0));
        }

        [Fact]
        public void WritesAFileThatReadsBackTheSame()
        {
            // No save call is made, yet a second IniFile on the same path reads every value, so
            // each SetValue reaches the file. Setting name twice keeps only the last value.
            var ini = new IniFile(path, false);
            ini.SetValue("Main", "name", "Camera 1");
            ini.SetValue("Main", "count", -5);
            ini.SetValue("Main", "on", true);
            ini.SetValue("Main", "name", "Camera 2");
            var read = new IniFile(path, true);
            Assert.Equal(new[] { "Main" }, read.GetSections());
            Assert.Equal("Camera 2", read.GetString("Main", "name"));
            Assert.Equal(-5, read.GetInteger("Main", "count", 0));
            Assert.True(read.GetBoolean("Main", "on"));
        }

        [Fact]
        public void MissingKeysGiveTheDefault()
        {
            var ini = Ini("[Main]", "name = x");
            // Without a default, GetString gives the empty string and GetBoolean gives false.
            Assert.Equal("", ini.GetString("Main", "none"));
            Assert.Equal("def", ini.GetString("Other", "name", "def"));
            Assert.Equal(7, ini.GetInteger("Main", "none", 7));
            Assert.True(ini.GetBoolean("Main", "none", true));
            Assert.False(ini.GetBoolean("Main", "none"));
        }

        [Fact]
        public void ReadsBooleanWordsInAnyCaseAndRejectsOthers()
        {
            // true/yes and false/no are accepted in any case. 1 and an empty value throw
            // ApplicationException instead of falling back to the default.
            var ini = Ini("[B]", "a = TRUE", "b = yes", "c = False", "d = nO", "e = 1", "f =");
            Assert.True(ini.GetBoolean("B", "a"));
            Assert.True(ini.GetBoolean("B", "b"));
            Assert.False(ini.GetBoolean("B", "c", true));
            Assert.False(ini.GetBoolean("B", "d", true));
            Assert.Throws<ApplicationException>(() => ini.GetBoolean("B", "e"));
            Assert.Throws<ApplicationException>(() => ini.GetBoolean("B", "f"));
        }

        [Fact]
        public void DeletesAKeyAndASection()
        {
            var ini = Ini("[A]", "x = 1", "y = 2", "[B]", "z = 3", "[C]", "w = 4");
            ini.DeleteKey("A", "x");
            ini.DeleteSection("B");
            Assert.Equal(new[] { "A", "C" }, ini.GetSections());
            Assert.Equal(new[] { "y" }, ini.GetKeys("A"));
            // Keys of a deleted section read as missing.
            Assert.Equal("", ini.GetString("B", "z"));
        }

        [Fact]
        public void AnEmptyFileHasNoSectionsAndAMissingOneThrowsWhenChecked()
        {
            Assert.Empty(Ini().GetSections());
            File.Delete(path);
            // With true a missing file throws; with false it reads as empty.
            Assert.Throws<ApplicationException>(() => new IniFile(path, true));
            Assert.Empty(new IniFile(path, false).GetSections());
        }
    }
}
