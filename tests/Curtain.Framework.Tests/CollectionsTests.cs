/*
 * Checks the Attributes and Settings collections. Values are stored by key, or by section and key,
 * and read back typed, as text or through TryGetValue. A wrong type or a missing key gives null or
 * false instead of throwing. Settings also reports which sections hold a key and removes keys,
 * whole sections and all contents.
 */
using Curtain.Framework.Collections;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void AttributesGetTypedValues()
        {
            var attributes = new Attributes();
            attributes["count"] = 5;
            attributes["name"] = "curtain";
            // Setting a key again replaces its value; asking for a type the value is not, as count
            // read as string, gives null, while GetStringValue formats it.
            attributes["count"] = 6;
            Assert.Equal(6, attributes.GetValue<int>("count"));
            Assert.Equal("curtain", attributes.GetValue<object>("name"));
            Assert.Null(attributes.GetValue<string>("count"));
            Assert.Null(attributes["missing"]);
            Assert.Equal("6", attributes.GetStringValue("count"));

            string text;
            // TryGetValue reports a present key as found even when its value is not of the asked
            // type, leaving the out value null.
            Assert.True(attributes.TryGetValue("count", out text));
            Assert.Null(text);
            Assert.False(attributes.TryGetValue("missing", out text));
            Assert.False(attributes.ContainsKey(null));
            attributes["none"] = null;
            // ToString writes each entry as {key:value} inside {[ ]}, with a null value as empty
            // text.
            Assert.Equal("{[{count:6},{name:curtain},{none:}]}", attributes.ToString());
        }

        [Fact]
        public void SettingsKeepSectionsOfKeys()
        {
            var settings = new Settings();
            settings["db", "port"] = 5432;
            settings["db", "host"] = "localhost";
            settings["web", "port"] = 80;
            Assert.Equal(5432, settings.GetValue<int>("db", "port"));
            Assert.Null(settings.GetValue<string>("db", "port"));
            Assert.Equal("80", settings.GetStringValue("web", "port"));
            Assert.Equal(2, settings.GetKeyValueCount("db"));
            Assert.True(settings.ContainsKey("db", "host"));
            Assert.False(settings.ContainsKey("web", "host"));
            // ContainsKey with only a key name returns the names of every section that holds it.
            Assert.Equal(new[] { "db", "web" }, settings.ContainsKey("port"));
            Assert.True(settings.ContainsValue("localhost"));

            int port;
            Assert.True(settings.TryGetValue("web", "port", out port));
            Assert.Equal(80, port);
            Assert.False(settings.TryGetValue("mail", "port", out port));

            Assert.True(settings.Remove("db", "port"));
            Assert.Equal(new[] { "web" }, settings.ContainsKey("port"));
            // Remove with one argument drops a whole section, while ClearKeyValues leaves a
            // section with no keys.
            Assert.True(settings.Remove("web"));
            Assert.False(settings.ContainsSection("web"));
            settings.ClearKeyValues("db");
            Assert.Equal(0, settings.GetKeyValueCount("db"));
            settings.Clear();
            Assert.Equal(0, settings.SectionCount);
        }
    }
}
