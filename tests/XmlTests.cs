using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>XmlComponent has no caller in the program: its public calls, directly.</summary>
    public class XmlTests
    {
        /// <summary>
        /// Not in the "exam" collection, so this test runs without the exam server.
        /// </summary>
        [Fact]
        public void CreatesReadsChangesAndAddsTagsUnderTheirParentAndAMissingTagOrAttributeReadsEmpty()
        {
            var xml = new UnityEngine.GameObject("Xml").AddComponent<XmlComponent>();
            // A GUID file name keeps runs from sharing a file, and the finally block deletes it.
            var path = Path.Combine(Path.GetTempPath(), $"repairmachine-{Guid.NewGuid():N}.xml");
            try
            {
                xml.CreateXMLFile(path, "Settings");
                xml.AddXmlTag(path, "Volume", "5");
                xml.AddXmlTag(path, "Network", "");
                // The fourth argument names the parent tag, so Server ends up under Servers, which
                // is under Network.
                xml.AddXmlTag(path, "Servers", "", "Network");
                xml.AddXmlTag(path, "Server", "127.0.0.1", "Servers");
                Assert.True(xml.ModifyXmlAttribute(path, "Server", "port", "8600"));
                Assert.True(xml.ModifyXmlValue(path, "Volume", "7"));
                Assert.Equal("7", xml.GetXmlTagValue(path, "Volume"));
                Assert.Equal("127.0.0.1", xml.GetXmlTagValue(path, "Server"));
                Assert.Equal("8600", xml.GetXmlAttribute(path, "Server", "port"));
                Assert.Matches("<Settings>\\s*<Volume>7</Volume>\\s*<Network>\\s*<Servers>\\s*<Server port=\"8600\">127.0.0.1</Server>\\s*</Servers>\\s*</Network>\\s*</Settings>", File.ReadAllText(path));
                // A missing tag or attribute reads as "", and changing one returns false rather
                // than adding it.
                Assert.Equal("", xml.GetXmlTagValue(path, "Missing"));
                Assert.Equal("", xml.GetXmlAttribute(path, "Missing", "port"));
                Assert.Equal("", xml.GetXmlAttribute(path, "Volume", "port"));
                Assert.False(xml.ModifyXmlValue(path, "Missing", "1"));
                Assert.False(xml.ModifyXmlAttribute(path, "Missing", "port", "1"));
            }
            finally { File.Delete(path); }
        }
    }
}
