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

    public class NoTextConversion
    {
    }

    public class Partial
    {
        public double Ratio { get; set; }
        public int Fixed { get { return 5; } }
        public NoTextConversion Other { get; set; }
        public string Failing { get { throw new InvalidOperationException(); } set { } }
        public string Empty { get; set; }
        public string Last { get; set; }
    }

    public class XmlPropStreamerTests
    {
        static MemoryStream ToXml(object content)
        {
            MemoryStream stream = new MemoryStream();
            using (XmlPropStreamer.XmlPropStreamer streamer = new XmlPropStreamer.XmlPropStreamer())
                streamer.toXml(stream, content);
            stream.Position = 0;
            return stream;
        }

        static XDocument Write(object content)
        {
            return XDocument.Load(ToXml(content));
        }

        static object RoundTrip(object content)
        {
            using (XmlPropStreamer.XmlPropStreamer streamer = new XmlPropStreamer.XmlPropStreamer())
                return streamer.fromXml(new StreamReader(ToXml(content)));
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

            // A text that XML cannot hold fails the call.
            Assert.Throws<ArgumentException>(() => ToXml(new Sample { Name = "bell\u0007" }));
        }
    
        [Fact]
        public void FromXmlReadsBackWhatToXmlWrote()
        {
            Sample back = (Sample)RoundTrip(new Sample { Count = -3, Name = "Café", Day = DayOfWeek.Sunday, Colour = Color.FromArgb(128, 10, 20, 30) });
            Assert.Equal(-3, back.Count);
            Assert.Equal("Café", back.Name);
            Assert.Equal(DayOfWeek.Sunday, back.Day);
            Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), back.Colour.ToArgb());
        }

        [Fact]
        public void FromXmlKeepsDefaultsWhereNothingCanBeReadBack()
        {
            Partial back = (Partial)RoundTrip(new Partial { Ratio = 2.5, Other = new NoTextConversion(), Last = "after" });
            Assert.Equal(2.5, back.Ratio);
            Assert.Null(back.Other);
            Assert.Equal("after", back.Last);
        }
    }
}
