using GameFramework;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class XmlComponent : GameFrameworkComponent
    {
        public void CreateXMLFile(string filePath, string rootName, string comment = "代码生成")
        {
            XDocument xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                new XComment(comment),
                new XElement(rootName));
            try
            {
                xDoc.Save(filePath);
            }
            catch (System.Exception e)
            {
                Log.Warning(e);
            }
        }

        public string GetXmlTagValue(string filePath, string tagName)
        {
            XElement xElement = XElement.Load(filePath);
            var element = xElement.Descendants(tagName).FirstOrDefault();
            if (element == null)
            {
                return "";
            }
            else
            {
                return element.Value;
            }

        }

        public string GetXmlAttribute(string filePath, string tagName, string attributeName)
        {
            XElement xElement = XElement.Load(filePath);
            var element = xElement.Descendants(tagName).FirstOrDefault();
            if (element == null)
            {
                return "";
            }
            else
            {
                return element.Attribute(attributeName)?.Value ?? "";
            }
        }

        public bool ModifyXmlValue(string filePath, string tagName, string newValue)
        {
            XElement xElement = XElement.Load(filePath);
            var element = xElement.Descendants(tagName).FirstOrDefault();
            if (element == null) { return false; }
            element.SetValue(newValue);
            xElement.Save(filePath);
            return true;
        }

        public bool ModifyXmlAttribute(string filePath, string tagName, string attributeName, string newAttaibuteValue)
        {
            XElement xElement = XElement.Load(filePath);
            var element = xElement.Descendants(tagName).FirstOrDefault();
            if (element == null) { return false; }
            element.SetAttributeValue(attributeName, newAttaibuteValue);
            xElement.Save(filePath);
            return true;
        }

        public void AddXmlTag(string filePath, string newTagName, string newTagValue, string tagParentName = "")
        {
            XElement xElement = XElement.Load(filePath);
            var element = tagParentName == "" ? null : xElement.Descendants(tagParentName).FirstOrDefault();
            var newElement = new XElement(newTagName, newTagValue);
            if (element != null)
                element.Add(newElement);
            else
                xElement.Add(newElement);

            xElement.Save(filePath);
        }



    }
}
