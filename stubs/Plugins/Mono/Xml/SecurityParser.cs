// Stand-in for Mono's Mono.Xml.SecurityParser: reads XML text into a System.Security.SecurityElement tree (parsing is done by System.Xml).
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    /// <summary>
    /// LoadXml parses the text; ToXml gives its root element. Attribute values and text are kept
    /// escaped in the elements, so Attribute() and Text give them back as written. Comments,
    /// processing instructions and whitespace between elements are skipped.
    /// </summary>
    public class SecurityParser
    {
        private SecurityElement m_Root;

        public void LoadXml(string xml)
        {
            m_Root = null;
            Stack<SecurityElement> openElements = new Stack<SecurityElement>();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;
            settings.DtdProcessing = DtdProcessing.Ignore;

            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            bool isEmpty = reader.IsEmptyElement;
                            SecurityElement element = new SecurityElement(reader.Name);
                            if (reader.MoveToFirstAttribute())
                            {
                                do
                                {
                                    element.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
                                }
                                while (reader.MoveToNextAttribute());
                                reader.MoveToElement();
                            }

                            if (openElements.Count > 0)
                            {
                                openElements.Peek().AddChild(element);
                            }
                            else
                            {
                                m_Root = element;
                            }

                            if (!isEmpty)
                            {
                                openElements.Push(element);
                            }
                            break;

                        case XmlNodeType.EndElement:
                            openElements.Pop();
                            break;

                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            SecurityElement current = openElements.Peek();
                            current.Text = SecurityElement.Escape(current.Text + reader.Value);
                            break;
                    }
                }
            }
        }

        public SecurityElement ToXml()
        {
            return m_Root;
        }
    }
}
