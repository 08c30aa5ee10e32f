// Stand-in for the Windows Runtime: XML documents and toasts. A toast is shown by writing
// "Toast: " and its text to standard output.
using System;

namespace Windows.Data.Xml.Dom
{
    public interface IXmlNode
    {
        string InnerText { get; set; }
    }

    public sealed class XmlDocument
    {
        internal readonly System.Xml.XmlDocument Document = new System.Xml.XmlDocument();

        /// <summary>
        /// Unlike Windows, whose XmlDocument has a public constructor and loads XML through
        /// LoadXml, this stub is built only from XML passed to its internal constructor.
        /// </summary>
        internal XmlDocument(string xml)
        {
            Document.LoadXml(xml);
        }

        public IXmlNode SelectSingleNode(string xpath)
        {
            var node = Document.SelectSingleNode(xpath);
            return node == null ? null : new XmlNode(node);
        }

        private sealed class XmlNode : IXmlNode
        {
            private readonly System.Xml.XmlNode node;

            public XmlNode(System.Xml.XmlNode node)
            {
                this.node = node;
            }

            public string InnerText
            {
                get => node.InnerText;
                set => node.InnerText = value;
            }
        }
    }
}

namespace Windows.UI.Notifications
{
    using Windows.Data.Xml.Dom;

    public enum ToastTemplateType
    {
        ToastText01,
    }

    public static class ToastNotificationManager
    {
        /// <summary>ToastText01: a toast whose one text element is empty.</summary>
        public static XmlDocument GetTemplateContent(ToastTemplateType type)
        {
            return new XmlDocument(
                "<toast><visual><binding template=\"" + type + "\"><text id=\"1\"></text></binding></visual></toast>");
        }

        public static ToastNotifier CreateToastNotifier()
        {
            return new ToastNotifier();
        }
    }

    public sealed class ToastNotification
    {
        public ToastNotification(XmlDocument content)
        {
            Content = content;
        }

        public XmlDocument Content { get; }
    }

    public sealed class ToastNotifier
    {
        public void Show(ToastNotification notification)
        {
            Console.WriteLine("Toast: " + notification.Content.Document.DocumentElement.InnerText);
        }
    }
}
