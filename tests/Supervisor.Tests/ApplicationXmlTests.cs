using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using JaltaNex.Error;
using JaltaNex.Reader;
using Xunit;

// JaltaNex's Application and LogManager implement WPF input interfaces (KeyEventArgs), which Mono cannot load,
// so ApplicationFactory.createFromXml cannot run here. These tests read the shipped XML through the engine's own
// containers with the serializer settings createFromXml uses, and resolve each assembly and type the way
// ActionFactory and KeyBoardManager do (<folder of JaltaNex.dll>/<assembly>.dll).
public class ApplicationXmlTests
{
    static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(ApplicationXmlTests).Assembly.CodeBase).LocalPath);

    static T Read<T>(string file)
    {
        // createFromXml encodes the text as UTF-8 before parsing.
        string text = File.ReadAllText(Path.Combine(Dir, file));
        using (Stream s = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            return (T)new XmlSerializer(typeof(T)).Deserialize(
                XmlReader.Create(s, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
    }

    static IEnumerable<JaltaNex.Menu.MenuItem> Items(JaltaNex.Menu.Menu menu)
    {
        foreach (var item in menu.menuList)
        {
            yield return item;
            if (item.HasChild)
                foreach (var child in Items(item.childs)) yield return child;
        }
    }

    [Theory]
    [InlineData("application.xml", "supervisor", new[] { "supervisor" }, new[] { 1 }, new[] { 2 })]
    [InlineData("tmapplication.xml", "general", new[] { "general", "eftpos" }, new[] { 1, 2 }, new[] { 3 })]
    public void ShippedXmlGivesMenusAndActions(string file, string defaultMenu, string[] menuIds, int[] start, int[] exit)
    {
        var c = Read<ApplicationXmlContainer>(file);

        var settings = new Settings(c.settings);
        Assert.Equal(defaultMenu, settings.defaultMenuId);
        Assert.True(settings.WindowWidth > 0 && settings.ButtonHeight > 0);
        Assert.Equal(menuIds, c.menus.Select(m => m.id));
        Assert.Equal(start, c.appStartActions);
        Assert.Equal(exit, c.appExitActions);
        Assert.False(string.IsNullOrEmpty(c.LanguageFile));
        Assert.False(string.IsNullOrEmpty(c.ErrorFile));

        // Every menu item either opens a sub-menu or runs actions that the file declares.
        var ids = new HashSet<int>(c.actions.Select(a => a.ID));
        Assert.Equal(c.actions.Count, ids.Count);
        foreach (var item in c.menus.SelectMany(Items))
        {
            Assert.True(item.HasChild || item.menuItemActions.Count > 0, item.Title);
            Assert.All(item.menuItemActions, id => Assert.Contains(id, ids));
        }
        Assert.All(start.Concat(exit), id => Assert.Contains(id, ids));
        // getMenuFromMenus finds the default menu by id.
        var menu = c.menus.First(m => m.id == defaultMenu);
        Assert.Same(menu.menuList[0], menu.getChildById(menu.menuList[0].MenuItemID));
    }

    [Theory]
    [InlineData("application.xml")]
    [InlineData("tmapplication.xml")]
    [InlineData("eft_app.xml")]
    public void AssembliesAndTypesNamedInXmlAreFound(string file)
    {
        var c = Read<ApplicationXmlContainer>(file);
        var names = new List<Tuple<string, string>>();
        foreach (var a in c.actions)
        {
            names.Add(Tuple.Create(a.AssemblyName, a.TypeName));
            foreach (var i in a.inputs)
            {
                names.Add(Tuple.Create(i.assemblyName, i.typeName));
                // StateActionDisplay validates every input before the action runs: each needs a validator.
                Assert.False(string.IsNullOrEmpty(i.validator), file + " action " + a.ID);
                names.Add(Tuple.Create(i.assemblyName, i.validator));
                if (i.keyboardID != null) Assert.Contains(i.keyboardID, c.keyboards.Select(k => k.ID));
            }
        }
        names.AddRange(c.keyboards.Select(k => Tuple.Create(k.AssemblyName, k.TypeName)));
        Assert.NotEmpty(names);

        foreach (var n in names)
        {
            string path = Path.Combine(Dir, n.Item1 + ".dll");
            Assert.True(File.Exists(path), path);
            Assert.NotNull(Assembly.LoadFrom(path).GetType(n.Item2, false));
        }
    }

    [Fact]
    public void LanguageAndErrorFilesRead()
    {
        var language = Read<LanguageXMLContainer>("language.xml");
        var keys = language.words.Select(w => w.key.ToLower()).ToList();
        // StringGenerator.setDictionary lowercases the keys into a dictionary: they must stay unique.
        Assert.Equal(keys.Count, keys.Distinct().Count());
        Assert.Contains("#teknisyenmenu", keys);

        var errors = Read<ErrorInfo>("errors.xml");
        var codes = errors.errors.Select(e => int.Parse(e.Code, System.Globalization.NumberStyles.HexNumber)).ToList();
        Assert.Contains(0xE002, codes);
        Assert.All(errors.errors, e => Assert.False(string.IsNullOrEmpty(e.Message)));
    }
}
