// Stand-in for mono-webkit's DOM: the document holds the page, its root element gives and takes the
// page's HTML (WebBrowser.DocumentText), and InvokeScript only reports the call on standard output.
using System;
using System.IO;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    internal abstract class Node : INode
    {
        /// <summary>
        /// These tree edits change nothing and return null, while DOM methods return the node that
        /// was inserted, replaced or removed.
        /// </summary>
        public INode InsertBefore(INode newChild, INode refChild) => null;
        public INode ReplaceChild(INode newChild, INode oldChild) => null;
        public INode RemoveChild(INode child) => null;
        public INode AppendChild(INode child) => null;
        public void FireEvent(string eventName) { }
        public void AttachEventHandler(string eventName, EventHandler handler) { }
        public void DetachEventHandler(string eventName, EventHandler handler) { }
        public void AttachEventHandler(string eventName, Delegate handler) { }
        public void DetachEventHandler(string eventName, Delegate handler) { }

        public IAttributeCollection Attributes => null;
        public INodeList ChildNodes => null;
        public INode FirstChild => null;
        public INode LastChild => null;
        public string LocalName => null;
        public INode Next => null;
        public IDocument Owner => null;
        public INode Parent => null;
        public INode Previous => null;
        public abstract NodeType Type { get; }
        public string Value { get; set; }
        public IntPtr AccessibleObject => IntPtr.Zero;

        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnFocus;
        public event NodeEventHandler OnBlur;
    }

    internal class Document : Node, IDocument
    {
        private readonly Element root;

        public Document(WebBrowser browser)
        {
            root = new Element(browser, this);
        }

        /// <summary>
        /// The current page's HTML, as given (no parsing, no script).
        /// </summary>
        internal string Html { get; set; }

        public string Url { get; internal set; }

        /// <summary>
        /// WinForms' HtmlDocument.InvokeScript passes "eval ('name(args)');": writes "map: name(args)".
        /// </summary>
        public string InvokeScript(string script)
        {
            const string head = "eval ('", tail = "');";
            if (script.StartsWith(head, StringComparison.Ordinal) && script.EndsWith(tail, StringComparison.Ordinal))
            {
                script = script.Substring(head.Length, script.Length - head.Length - tail.Length);
            }
            Console.Out.WriteLine("map: " + script);
            Console.Out.Flush();
            return null;
        }

        public override NodeType Type => NodeType.Document;
        public IElement DocumentElement => root;

        /// <summary>
        /// Lookups and factories here give null and Write does nothing, where a real document would
        /// find or create the element or write into the page.
        /// </summary>
        public IAttribute CreateAttribute(string name) => null;
        public IElement CreateElement(string tagName) => null;
        public IElement GetElementById(string id) => null;
        public IElement GetElement(int x, int y) => null;
        public IElementCollection GetElementsByTagName(string id) => null;
        public void Write(string text) { }

        public IElement Active => null;
        public string ActiveLinkColor { get; set; }
        public IElementCollection Anchors => null;
        public IElementCollection Applets => null;
        public string Background { get; set; }
        public string BackColor { get; set; }
        /// <summary>
        /// Body is always null, though a page loaded as HTML has a body element in a real DOM.
        /// </summary>
        public IElement Body => null;
        public string Charset { get; set; }
        public string Cookie { get; set; }
        public IDocumentType DocType => null;
        public string Domain => null;
        public string ForeColor { get; set; }
        public IElementCollection Forms => null;
        public IElementCollection Images => null;
        public IDOMImplementation Implementation => null;
        public string LinkColor { get; set; }
        public IElementCollection Links => null;
        public IStylesheetList Stylesheets => null;
        public string Title { get; set; }
        public string VisitedLinkColor { get; set; }
        public IWindow Window => null;

        public event EventHandler LoadStopped;
    }

    internal class Element : Node, IElement
    {
        private readonly WebBrowser browser;
        private readonly Document document;

        public Element(WebBrowser browser, Document document)
        {
            this.browser = browser;
            this.document = document;
        }

        /// <summary>
        /// The whole page (WebBrowser.DocumentText); setting it loads the HTML as a new page at about:blank.
        /// </summary>
        public string OuterHTML
        {
            get { return document.Html; }
            set { browser.LoadPage("about:blank", value); }
        }

        public override NodeType Type => NodeType.Element;

        public IElement AppendChild(IElement child) => null;
        public void Blur() { }
        public void Focus() { }
        public bool HasAttribute(string name) => false;
        public string GetAttribute(string name) => null;
        public IElementCollection GetElementsByTagName(string id) => null;
        public void ScrollIntoView(bool alignWithTop) { }
        public void SetAttribute(string name, string value) { }

        public IElementCollection All => null;
        public IElementCollection Children => null;
        public int ClientWidth => 0;
        public int ClientHeight => 0;
        public int ScrollHeight => 0;
        public int ScrollWidth => 0;
        public int ScrollLeft { get; set; }
        public int ScrollTop { get; set; }
        public int OffsetHeight => 0;
        public int OffsetWidth => 0;
        public int OffsetLeft => 0;
        public int OffsetTop => 0;
        public IElement OffsetParent => null;
        public string InnerText { get; set; }
        /// <summary>
        /// InnerHTML is a stored string of its own and is not tied to the page in Document.Html,
        /// unlike a real root element, whose inner HTML is the page's content.
        /// </summary>
        public string InnerHTML { get; set; }
        public string OuterText { get; set; }
        public string Style { get; set; }
        public int TabIndex { get; set; }
        public string TagName => "HTML";
        public bool Disabled { get; set; }
        public Stream ContentStream => null;
    }
}
