/*
 * Gathers the resource keys declared in App.xaml and in each dictionary named by its Source
 * attributes, adds the assembly's embedded resource names, and subtracts all of them from the keys
 * the code and views use, found by regular expressions. A second test checks that each MalTheme
 * constant's dictionary declares exactly the same key set as the Skins/ dictionary App.xaml
 * merges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Meltazo;
using Xunit;

namespace Meltazo.Tests
{
    /// <summary>
    /// The resource dictionaries App.xaml merges must hold every key the code and the views look up
    /// (a missing StaticResource stops a view from loading). WPF can't load them here, so they are
    /// read as XML.
    /// </summary>
    public class ResourceKeyTests
    {
        static readonly string Src = FindSrc();

        /// <summary>
        /// Climbs from the test output folder, one parent at a time, until a folder holding
        /// Meltazo.slnx is found.
        /// </summary>
        static string FindSrc()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Meltazo.slnx")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "src");
        }

        static HashSet<string> KeysOf(string file)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(Src, file));
            // Any attribute whose local name is Key counts, whatever its namespace prefix, so
            // x:Key is gathered.
            return doc.SelectNodes("//@*[local-name()='Key']").Cast<XmlNode>().Select(a => a.Value).ToHashSet();
        }

        static List<string> MergedByApp()
        {
            // Every Source="..." in App.xaml counts, taken as a path relative to src.
            return Regex.Matches(File.ReadAllText(Path.Combine(Src, "App.xaml")), "Source=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void EveryKeyTheSourcesLookUpIsShipped()
        {
            var shipped = MergedByApp().SelectMany(KeysOf).ToHashSet();
            shipped.UnionWith(KeysOf("App.xaml"));
            shipped.UnionWith(typeof(MeltazoUtil).Assembly.GetManifestResourceNames());
            var used = new SortedSet<string>();
            // Captures the string literal passed to the lookup helpers (the first one, plus an
            // optional second after : or ,), literals assigned to ss, patternImgLink or
            // AStrBackground, resStr names, .ico resource names and Current.Resources indexers.
            // Every group that matched counts as a used key.
            var lookup = new Regex(@"(?:GetResource\w*|GetBrush|ReplaceResource\w*|FindResource|GetLocalResource\w*|CheckAndCreateFactoryAvatar)\(\s*(?:[^;""]*?\?\s*)?""(\w+)""(?:\s*[:,]\s*""(\w+)"")?"
                + @"|\b(?:ss|patternImgLink|AStrBackground) = ""(\w+)""|""(resStr\w+|Meltazo\.[\w.]+\.ico)""|Current\.Resources\[""(\w+)""\]");
            foreach (string file in Directory.GetFiles(Src, "*.cs", SearchOption.AllDirectories))
                foreach (Match m in lookup.Matches(File.ReadAllText(file)))
                    used.UnionWith(m.Groups.Cast<Group>().Skip(1).Where(g => g.Success).Select(g => g.Value));
            foreach (string file in Directory.GetFiles(Src, "*.xaml", SearchOption.AllDirectories))
            {
                string text = File.ReadAllText(file);
                // Keys a XAML file declares itself are removed from its own Static and Dynamic
                // references, so only outside lookups have to be shipped.
                var local = Regex.Matches(text, "x:Key=\"(\\w+)\"").Select(m => m.Groups[1].Value);
                used.UnionWith(Regex.Matches(text, @"\{(?:Static|Dynamic)Resource (\w+)\}").Select(m => m.Groups[1].Value).Except(local));
            }

            used.ExceptWith(shipped);
            Assert.True(used.Count == 0, "Missing: " + string.Join(", ", used));
        }

        [Fact]
        public void EveryThemeHoldsTheDefaultThemesKeys()
        {
            // Single throws unless exactly one merged source starts with Skins/.
            var defaultKeys = KeysOf(MergedByApp().Single(s => s.StartsWith("Skins/")));
            var themes = typeof(MeltazoUtil).GetFields().Where(f => f.IsLiteral && f.Name.StartsWith("MalTheme"));

            Assert.NotEmpty(themes);
            foreach (var theme in themes)
                Assert.True(defaultKeys.SetEquals(KeysOf((string)theme.GetRawConstantValue())), theme.Name);
        }
    }
}
