using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace tests
{
    public class Sample
    {
        public int Count { get; set; }
        public string Name { get; set; }
        public DayOfWeek Day { get; set; }
        public Color Colour { get; set; }
    }

    public class XmlPropStreamerTests
    {
        static XDocument Write(object content)
        {
            MemoryStream stream = new MemoryStream();
            using (XmlPropStreamer.XmlPropStreamer streamer = new XmlPropStreamer.XmlPropStreamer())
                streamer.toXml(stream, content);
            stream.Position = 0;
            return XDocument.Load(stream);
        }

        [Fact]
        public void ToXmlWritesPrimitivesInlineAndOtherMembersAfterTheProperties()
        {
            XDocument doc = Write(new Sample { Count = 7, Name = "Home", Day = DayOfWeek.Friday, Colour = Color.Red });

            Assert.Equal(typeof(Sample).AssemblyQualifiedName, (string)doc.Root.Attribute("type"));
            XElement count = doc.Root.Element("properties").Elements("prop").Single(p => (string)p.Attribute("name") == "Count");
            Assert.Equal("7", (string)count.Attribute("value"));

            XElement[] members = doc.Root.Elements("member").ToArray();
            Assert.Equal(new[] { "Home", "Friday", "Red" }, members.Select(m => m.Value).ToArray());
            Assert.Equal(new[] { "0", "1", "2" }, members.Select(m => (string)m.Attribute("id")).ToArray());
            Assert.Equal(typeof(DayOfWeek).AssemblyQualifiedName, (string)members[1].Attribute("type"));
        }
    }
}
