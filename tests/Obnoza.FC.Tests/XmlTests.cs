/*
 * Checks XmlUtil and XmlLq against small XML files written into a TempDir for each test. XmlUtil
 * is queried by XPath with an optional attribute name, and edited so that a second instance on the
 * same file sees the changes. It also merges or copies one file onto another with UpdateXml and
 * turns XML into DataTables through XmlToData. XmlLq is driven by element and attribute names,
 * with Create, Open and SetElementValue persisting to disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using Obnoza.FC.Classes;
using Obnoza.FC.LQ;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class XmlUtilTests
    {
        /// <summary>
        /// Two app elements with name and ver attributes, plus a nested db/server, give the single,
        /// multiple and missing cases below.
        /// </summary>
        private const string Config =
            "<config><app name=\"one\" ver=\"1\">first</app><app name=\"two\" ver=\"2\">second</app><db><server>s1</server></db></config>";

        [Fact]
        public void GetReadsNodeTextAndAttributes()
        {
            using (TempDir dir = new TempDir())
            {
                XmlUtil xml = new XmlUtil(dir.File("c.xml", Config));
                // With two app matches, Get returns the first one's text.
                Assert.Equal("first", xml.Get("/config/app"));
                Assert.Equal("2", xml.Get("/config/app[@name='two']", "ver"));
                // A missing node or attribute yields an empty string, not null.
                Assert.Equal(string.Empty, xml.Get("/config/none"));
                Assert.Equal(string.Empty, xml.Get("/config/app", "none"));
                Assert.Equal(new List<string> { "one", "two" }, xml.GetValues("/config/app", "name"));
                // The wildcard also selects db, which has no name attribute and so adds nothing.
                Assert.Equal(new List<string> { "one", "two" }, xml.GetValues("/config/*", "name"));
                Assert.Equal(2, xml.GetSubNodes("/config/app").Count);
                Assert.True(xml.IsExists("/config/db/server"));
                Assert.False(xml.IsExists("/config/db/port"));
            }
        }

        [Fact]
        public void SetAndAddSubNodeWriteTheFile()
        {
            using (TempDir dir = new TempDir())
            {
                XmlUtil xml = new XmlUtil(dir.File("c.xml", Config));
                xml.Set("/config/db/server", "s2");
                xml.Set("/config/app[@name='one']", "ver", "9");
                // Setting an attribute the node lacks does not add it, and the reread below still
                // returns empty.
                xml.Set("/config/app[@name='one']", "missing", "9");
                xml.AddSubNode("/config/db", "port", "value", "1433");
                xml.AddSubNode("/config/db", "<user>u</user>");

                // A second instance on the same file proves the edits were saved.
                XmlUtil reread = new XmlUtil(xml.FileName);
                Assert.Equal("s2", reread.Get("/config/db/server"));
                Assert.Equal("9", reread.Get("/config/app[@name='one']", "ver"));
                Assert.Equal(string.Empty, reread.Get("/config/app[@name='one']", "missing"));
                Assert.Equal("1433", reread.Get("/config/db/port", "value"));
                // Get on an element with children returns its inner XML, with the added port and
                // user nodes after server.
                Assert.Equal("<server>s2</server><port value=\"1433\" /><user>u</user>", reread.Get("/config/db"));
            }
        }

        [Fact]
        public void UpdateXmlCopiesValuesOrTheWholeFile()
        {
            using (TempDir dir = new TempDir())
            {
                string newFile = dir.File("new.xml", "<c><a>new</a><b>new</b><n>added</n></c>");
                string oldFile = dir.File("old.xml", "<c><a>kept</a><gone>x</gone></c>");
                // Merge mode keeps old values for elements in both files, takes new-only elements
                // and drops old-only ones; success returns 1.
                Assert.Equal(1, XmlUtil.UpdateXml(newFile, oldFile, true));
                XElement merged = XElement.Load(oldFile);
                Assert.Equal("kept", merged.Element("a").Value);
                Assert.Equal("new", merged.Element("b").Value);
                Assert.Equal("added", merged.Element("n").Value);
                Assert.Null(merged.Element("gone"));

                // Without merge, the old file becomes an exact text copy of the new one.
                Assert.Equal(1, XmlUtil.UpdateXml(newFile, oldFile, false));
                Assert.Equal(File.ReadAllText(newFile), File.ReadAllText(oldFile));
            }
        }

        [Fact]
        public void XmlToDataReadsStringsAndFiles()
        {
            string data = "<ds><row><id>1</id><name>a</name></row><row><id>2</id><name>b</name></row><other><v>x</v></other></ds>";
            // Rows come from the first table, built from the repeated row elements; index 1 picks
            // the table built from other.
            DataTable rows = XmlUtil.XmlToData.CXmlToDatatTable(data);
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("b", rows.Rows[1]["name"]);
            Assert.Equal("x", XmlUtil.XmlToData.CXmlToDatatTable(data, 1).Rows[0]["v"]);
            // An empty string yields null rather than an empty DataSet.
            Assert.Null(XmlUtil.XmlToData.CXmlToDataSet(""));

            using (TempDir dir = new TempDir())
            {
                string file = dir.File("d.xml", data);
                Assert.Equal(2, XmlUtil.XmlToData.CXmlFileToDataSet(file).Tables.Count);
                // Values come back as strings, hence "1" rather than 1.
                Assert.Equal("1", XmlUtil.XmlToData.CXmlToDataTable(file).Rows[0]["id"]);
                Assert.Equal("x", XmlUtil.XmlToData.CXmlToDataTable(file, 1).Rows[0]["v"]);
            }
        }
    }

    public class XmlLqTests
    {
        [Fact]
        public void CreateOpenReadAndSet()
        {
            using (TempDir dir = new TempDir())
            {
                // Open requires an existing file, while Create writes one.
                Assert.Throws<FileNotFoundException>(() => XmlLq.Open(dir["none.xml"]));

                XmlLq created = XmlLq.Create(dir["a.xml"], "<settings><host>h1</host><port>80</port></settings>");
                Assert.Equal(string.Empty, created.GetElementValue("other"));
                // For an element with children the value is their text run together, so h1 and 80
                // give h180.
                Assert.Equal("h180", created.GetElementValue("settings"));
                Assert.Equal(new Dictionary<string, string> { { "host", "h1" }, { "port", "80" } }, created.GetChildElements("settings"));

                created.SetElementValue("settings", "plain");
                // Reopening the file shows SetElementValue saved it, with text replacing the child
                // elements.
                Assert.Equal("plain", XmlLq.Open(dir["a.xml"]).GetElementValue("settings"));
                // Assert.Throws matches the exact type, so a missing element must raise plain
                // Exception.
                Assert.Throws<Exception>(() => created.SetElementValue("missing", "v"));
            }
        }

        [Fact]
        public void CreateFromElementAndQueryAttributes()
        {
            using (TempDir dir = new TempDir())
            {
                XElement root = new XElement("server", new XAttribute("name", "db1"), new XElement("ip", "10.0.0.1"));
                XmlLq lq = XmlLq.Create(dir["b.xml"], root);
                // The root itself is named server, so the lookup covers the root element.
                Assert.Equal(new List<string> { "db1" }, lq.GetAttributeValues("server", "name"));
                Assert.Equal("10.0.0.1", lq.GetChildElements("server", "name", "db1")["ip"]);
                // No server named db2 raises InvalidOperationException rather than returning an
                // empty map.
                Assert.Throws<InvalidOperationException>(() => lq.GetChildElements("server", "name", "db2"));

                XmlLq list = XmlLq.Create(dir["c.xml"], "<servers><server name=\"db1\"><ip>1</ip></server><server><ip>2</ip></server><server name=\"db2\"><ip>3</ip></server></servers>");
                // The unnamed middle server is skipped instead of giving an empty entry.
                Assert.Equal(new List<string> { "db1", "db2" }, list.GetAttributeValues("server", "name"));
                Assert.Equal("3", list.GetChildElements("server", "name", "db2")["ip"]);
                // An unknown element name gives an empty map, unlike the failed attribute match
                // above.
                Assert.Empty(list.GetChildElements("none"));
            }
        }
    }
}
