/*
 * Checks the app's label resources and page configuration against its own source, and checks how a
 * config node is read. The first test replaces each TagName.X reference in the two source trees
 * with the literal string declared in TagName.cs. It then collects every label id passed to
 * GetLabel or LabelID and every six-digit page code passed to OnPageStart. It requires each label
 * to translate in both languages, and each page code to resolve to a class in the App assembly.
 * The second test parses a small XML string and reads one child node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DraveRix.Theme;
using Xunit;

namespace DraveRix.Tests
{
    public class ConfigAndThemeTests
    {
        [Fact]
        public void EveryLabelTheCodeAsksForIsInBothLanguagesAndEveryPageCodeItOpensIsConfigured()
        {
            Phone.Start();
            var lvRoot = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output directory to the folder holding DraveRix.sln. If no
            // ancestor has it, Parent becomes null and the next FullName access throws.
            while (!File.Exists(Path.Combine(lvRoot.FullName, "DraveRix.sln")))
            {
                lvRoot = lvRoot.Parent;
            }
            string lvTagNames = File.ReadAllText(Path.Combine(lvRoot.FullName, "001_DraveRix/src/Utils/TagName.cs"));
            // Maps each `const String Name = "value"` to its value. A TagName reference to a name
            // not declared this way makes the lookup on the next replace throw
            // KeyNotFoundException.
            var lvConstants = Regex.Matches(lvTagNames, @"const String (\w+) = ""([^""]*)""").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            var lvLabels = new HashSet<string>();
            var lvCodes = new HashSet<string>();
            foreach (var lvFile in new[] { "001_DraveRix/src", "002_DraveRixDroid/src" }.SelectMany(d => Directory.GetFiles(Path.Combine(lvRoot.FullName, d), "*.cs", SearchOption.AllDirectories)))
            {
                string lvText = Regex.Replace(File.ReadAllText(lvFile), @"TagName\.(\w+)", m => "\"" + lvConstants[m.Groups[1].Value] + "\"");
                // Only one of the two alternatives matches, and the other group's Value is empty,
                // so concatenating them yields the single id. For example, GetLabel("abc") gives
                // "abc" + "".
                lvLabels.UnionWith(Regex.Matches(lvText, @"GetLabel\s*\(\s*""([^""]+)""\s*\)|LabelID\(""([^""]+)""\)").Select(m => m.Groups[1].Value + m.Groups[2].Value));
                lvCodes.UnionWith(Regex.Matches(lvText, @"OnPageStart\s*\(\s*""(\d{6})""").Select(m => m.Groups[1].Value));
            }
            // Region's LabelIDs are names shown as they are, not label ids.
            lvLabels.ExceptWith(Enum.GetValues(typeof(Enums.String.Region)).Cast<Enum>().Select(e => Extensions.EnumExtensions.GetLabelID(e)));

            // The lower bounds here and for page codes make the test fail if the regexes stop
            // matching, instead of passing on an empty set.
            Assert.True(lvLabels.Count > 300);
            foreach (string lvLanguage in new[] { "zh_TW", "en_US" })
            {
                ThemeUtils.ChangeLanguage(lvLanguage);
                // A label counts as missing when GetLabel returns the id unchanged or returns null
                // or empty.
                Assert.DoesNotContain(lvLabels, l => ThemeUtils.GetLabel(l) == l || string.IsNullOrEmpty(ThemeUtils.GetLabel(l)));
            }
            Assert.True(lvCodes.Count > 40);
            Assert.DoesNotContain(lvCodes, c => App.svInstance.GetPageInfo(c) == null || typeof(App).Assembly.GetType(App.svInstance.GetPageInfo(c).ClassName) == null);
        }

        [Fact]
        public void AConfigNodeIsReadFromItsDirectChildNotFromADeeperOneOfTheSameName()
        {
            // Language appears both nested inside CompanyInfo and as a direct child of Company;
            // only the direct child's en_US is accepted.
            var lvConfig = Utils.JsonXml.XMLManager.ParseUTF8XML("<Company><CompanyInfo><Language>zh_TW</Language></CompanyInfo><Language>en_US</Language></Company>");
            Assert.Equal("en_US", lvConfig.GetChildNode("Language").GetValue());
        }
    }
}
