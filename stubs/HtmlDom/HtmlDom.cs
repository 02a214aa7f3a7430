// Stand-in for the browser engine behind System.Windows.Forms.WebBrowser.Document, which Mono does
// not have (Document stays null there). It replaces WebBrowser.Document, HtmlDocument and
// HtmlElement for HtmlReport: a plain document model with only the members HtmlReport calls
// (Write, Body, CreateElement, SetAttribute, InnerText, InnerHtml, AppendChild, Parent, OuterHtml). The
// engine's HtmlDocument and HtmlElement are sealed and have no public constructor, so the page is
// always built on this model; the WebBrowser control itself (navigation, printing) is the real one.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace HtmlDom
{
	/// <summary>The WebBrowser control, with its Document taken from the stand-in model.</summary>
	public class WebBrowser : System.Windows.Forms.WebBrowser
	{
		private readonly HtmlDocument document = new HtmlDocument();

		public new HtmlDocument Document
		{
			get { return document; }
		}
	}

	public sealed class HtmlDocument
	{
		private HtmlElement body;

		public HtmlElement Body
		{
			get { return body; }
		}

		public HtmlElement CreateElement(string elementTag)
		{
			return new HtmlElement(elementTag.ToLowerInvariant(), null);
		}

		/// <summary>
		/// Loads a page holding one html and one body element. The markup around the body is kept
		/// as it was written; elements appended to Body come after the body's written content.
		/// </summary>
		public void Write(string text)
		{
			int htmlStart = text.IndexOf('>', text.IndexOf("<html", StringComparison.OrdinalIgnoreCase)) + 1;
			int htmlEnd = text.LastIndexOf("</html>", StringComparison.OrdinalIgnoreCase);
			int bodyOpen = text.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
			int bodyStart = text.IndexOf('>', bodyOpen) + 1;
			int bodyEnd = text.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
			HtmlElement html = new HtmlElement("html", null);
			html.AppendChild(new HtmlElement(null, text.Substring(htmlStart, bodyOpen - htmlStart)));
			body = html.AppendChild(new HtmlElement("body", null));
			body.AppendChild(new HtmlElement(null, text.Substring(bodyStart, bodyEnd - bodyStart)));
			html.AppendChild(new HtmlElement(null, text.Substring(bodyEnd + 7, htmlEnd - bodyEnd - 7)));
		}
	}

	public sealed class HtmlElement
	{
		private readonly string tagName;	// null for a piece of markup kept as written
		private readonly string markup;
		private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
		private readonly List<HtmlElement> children = new List<HtmlElement>();
		private HtmlElement parent;

		internal HtmlElement(string tagName, string markup)
		{
			this.tagName = tagName;
			this.markup = markup;
		}

		public HtmlElement Parent
		{
			get { return parent; }
		}

		/// <summary>The text of the element and its children; setting it replaces the children by this text.</summary>
		public string InnerText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (HtmlElement child in children)
				{
					sb.Append(child.tagName == null ? WebUtility.HtmlDecode(child.markup) : child.InnerText);
				}
				return sb.ToString();
			}
			set
			{
				children.Clear();
				AppendChild(new HtmlElement(null, WebUtility.HtmlEncode(value ?? "")));
			}
		}

		/// <summary>The markup of the element's children; setting it replaces the children by this markup.</summary>
		public string InnerHtml
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (HtmlElement child in children)
				{
					sb.Append(child.OuterHtml);
				}
				return sb.ToString();
			}
			set
			{
				children.Clear();
				AppendChild(new HtmlElement(null, value ?? ""));
			}
		}

		public void SetAttribute(string attributeName, string value)
		{
			attributes.RemoveAll(a => a.Key == attributeName);
			attributes.Add(new KeyValuePair<string, string>(attributeName, value));
		}

		public HtmlElement AppendChild(HtmlElement newElement)
		{
			newElement.parent = this;
			children.Add(newElement);
			return newElement;
		}

		public string OuterHtml
		{
			get
			{
				if (tagName == null)
					return markup;
				StringBuilder sb = new StringBuilder("<").Append(tagName);
				foreach (KeyValuePair<string, string> a in attributes)
				{
					sb.AppendFormat(" {0}=\"{1}\"", a.Key, WebUtility.HtmlEncode(a.Value));
				}
				sb.Append('>');
				foreach (HtmlElement child in children)
				{
					sb.Append(child.OuterHtml);
				}
				return sb.Append("</").Append(tagName).Append('>').ToString();
			}
		}
	}
}
