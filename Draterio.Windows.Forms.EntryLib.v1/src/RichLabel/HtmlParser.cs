/*
 * Turns an HTML-like markup string into a tree of rich label elements. LoadXml normalizes the text
 * and loads it into an XmlDocument, then walks the children of the body element. ParseHtml maps
 * each known tag to an element type, attaches that element to its parent's Container, recurses
 * into the children and then initializes the element. Text is split into word and punctuation
 * pieces, and each piece becomes a TextElement. Unknown tags are kept as literal text.
 */
using System;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	/// <summary>
	/// Summary description for HtmlParser.
	/// </summary>
	internal class HtmlParser
	{

		public void LoadXml(string xml,WindowlessControl parent)
		{
			XmlDocument xdoc = null;
			try
			{
				ValidateXml(ref xml);
				xdoc = new XmlDocument();
				// With no resolver, external DTDs and entities referenced by the markup are not
				// fetched.
				xdoc.XmlResolver = null;
				xdoc.LoadXml(xml);

				XmlNode body = xdoc.SelectSingleNode("//body");

				// The parent passed in must be a BaseElement, or the cast throws.
				BaseElement baseControl = (BaseElement)parent;
				foreach (XmlNode node in body.ChildNodes) 
				{
					ParseHtml(node,baseControl);
				}

				// The root is initialized only after all its children have been added.
				baseControl.Initialize(body);
			}
			catch(XmlException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				throw ex;
			}

				
		}
		/// -----------------------------------------------------------------------------
		/// <summary>
		/// Parses the Node and appends control accordingly
		/// </summary>
		/// <param name="node"></param>
		/// -----------------------------------------------------------------------------
		public void ParseHtml(XmlNode node,WindowlessControl parent)
		{
			if(node == null) 
				return;

			if(node.NodeType == XmlNodeType.Comment)
				return;

			BaseElement control = null;
			// Text nodes carry the name "#text". They create no element of their own, only
			// TextElements under the parent.
			switch(node.Name.ToLower())
			{
				case "#text":
					ParseTextElement(node.InnerText,(BaseElement)parent);
					break;
				case "font":
					control = new FontElement();
					break;
				case "br":
					control = new BrElement();
					break;
				case "img":
					control = new ImgElement();
					break;
				case "a":
					control = new AElement();
					break;
				case "i":
					control = new ITagElement();
					break;
				case "u":
					control = new UElement();
					break;
				case "b":
					control = new BElement();
					break;
				case "strong":
					control = new StrongElement();
					break;
				case "table":
					control = new TableElement();
					break;
				case "row":
					control = new RowElement();
					break;
				case "col":
					control = new ColElement();
					break;
				case "span":
					control = new SpanElement();
					break;
				default:{
					StringBuilder sb = new StringBuilder();
					// Unknown tags become text: a tag x holding y is emitted as " <x y/> " and
					// then split like any other text.
					sb.AppendFormat(" <{0} {1}/> ",node.Name,node.InnerXml);
					ParseTextElement(sb.ToString(),(BaseElement)parent);
					sb = null;
					return;}
			}

			// Children are parsed before Initialize, so an element is initialized with its full
			// child list. If parent is null, the new element is dropped.
			if(control != null && parent != null)
			{
				control.Parent = parent;
				parent.Container.Add(control);
				foreach (XmlNode xn in node.ChildNodes) 
				{
					ParseHtml(xn,control);
				}
				
				control.Initialize(node);
			}
		}

		private void ParseTextElement(string contents,BaseElement parent)
		{
			bool trigger = false;
			if(contents != null && contents.Length > 0)
			{
				
				ArrayList words = new ArrayList();
				TextElement textElement;
				
				string word = string.Empty;

				for (int i = 0; i < contents.Length; i++) 
				{
					Char c = contents[i];
					// A character outside this delimiter set extends the current word. A space is
					// appended to the word it follows. Any other delimiter ends the word and,
					// unless it is CR or LF, becomes a piece of its own. For "Hi, you there" the
					// pieces are "Hi", ",", " ", "you " and "there".
					if("*//+-= .,:;?!()[]{}&%$\t\r\n".IndexOf(c) < 0) 
					{ 
						if(trigger) 
						{ 
							words.Add(word); 
							word = string.Empty; 
							trigger = false; 
						} 
						word += c.ToString(); 
					} 
					else if(c == ' ') 
					{ 
						word += c.ToString(); 
						trigger = true; 
					} 
					else 
					{ 
						if(word.Length > 0) 
						{ 
							words.Add(word); 
							trigger = false; 
						} 
						
						if(c != '\r' && c != '\n' ) 
						{ 
							words.Add(c.ToString()); 
						} 
						word = string.Empty; 
					}
				}

				
				// A trailing piece made only of whitespace is dropped.
				if(word.Length > 0 && word.Trim() != "")
					words.Add(word);

				if(words.Count > 0) 
				{ 
					foreach (String s in words) 
					{ 
						textElement = new TextElement();
						textElement.Parent = parent;
						textElement.Text = s;

						parent.Container.Add(textElement); 
					} 
				}


			}
		}
		
		/// <summary>
		/// Checks to see that Xml is well formed.
		/// This will not identify if it is "valid" Xml, only that it is not mal-formed.
		/// </summary>
		/// <param name="xmlText">Xml to be validated.</param>
		private void ValidateXml(ref string xmlText)
		{
			StringBuilder stb = new StringBuilder();
			stb.Append(xmlText);
			stb.Replace("<br>","<br/>");
			xmlText = stb.ToString();
			// Input that does not start with "<body" is wrapped in a body element, which gives the
			// document a single root.
			if(!xmlText.StartsWith("<body"))
			{
				stb.Insert(0,"<body>");
				stb.Append("</body>");
				xmlText = stb.ToString();
			}

			RichElement root = new RichElement();

			try
			{
				// The markup is passed through RichElement, and the output of its GetXml replaces
				// the caller's string.
				root.Parse(xmlText);

				xmlText = root.GetXml();
				
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
