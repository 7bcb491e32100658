using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System.Security;
using System.Xml;

namespace DraveRix.Utils.JsonXml
{
	public class XMLManager
	{
		/// <summary>
		/// Attaching the element to an XDocument makes it a document root. An invalid name throws
		/// and returns null.
		/// </summary>
		public static XMLNode CreateXMLNode(String strNodeName)
		{
			try
			{
				XElement root = new XElement(strNodeName);
				new XDocument(root);

				return new XMLNode(root);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// parse xml content to XMLNode, use UTF8 encoding
		/// </summary>
		public static XMLNode ParseXML(String strXml)
		{
			return ParseUTF8XML(strXml);
		}

		/// <summary>
		/// parse xml content to XMLNode, use UTF8 encoding
		/// </summary>
		public static XMLNode ParseUTF8XML(String strXml)
		{
			try
			{
				XDocument xDocument = XDocument.Parse(strXml);

				return new XMLNode(xDocument.Root);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// parse stream to XMLNode
		/// </summary>
		public static XMLNode ParseXML(Stream xml)
		{
			try
			{
				XDocument xDocument = XDocument.Load(xml);

				return new XMLNode(xDocument.Root);
			}
			catch (Exception e)
			{
				// Only the inner message is kept.
				throw new XMLParseException(e.Message.ToString());
			}
		}

		/// <summary>
		/// parse byte message to XMLNode
		/// </summary>
		public static XMLNode ParseXML(Byte[] message)
		{
			try
			{
				// The bytes are decoded as UTF-8 before parsing.
				XDocument xDocument = XDocument.Parse(Encoding.UTF8.GetString(message, 0, message.Length));

				return new XMLNode(xDocument.Root);
			}
			catch (Exception e)
			{
				throw new XMLParseException(e.Message.ToString());
			}
		}

		/// <summary>
		/// parse file content to XMLNode
		/// </summary>
		public static XMLNode ParseXMLByFileName(String strFileName)
		{
			try
			{
				using (XmlReader reader = XmlReader.Create(strFileName))
				{
					XDocument xDocument = XDocument.Load(reader);

					return new XMLNode(xDocument.Root);
				}
			}
			catch (Exception e)
			{
				throw new XMLParseException(e.Message.ToString());
			}
		}
	}

	public class XMLNode
	{
		private XElement rootElement;

		public XMLNode(XElement element)
		{
			rootElement = element;
		}

		/// <summary>
		/// add element to current element
		/// </summary>
		public XMLNode AddChildNode(String strNodeName)
		{
			XElement lvElement = new XElement(strNodeName);
			rootElement.Add(lvElement);

			return new XMLNode(lvElement);
		}

		/// <summary>
		/// add element to current element
		/// </summary>
		public XMLNode AddChildNode(XMLNode node)
		{
			XElement lvElement = node.rootElement;
			rootElement.Add(lvElement);

			return new XMLNode((XElement)rootElement.LastNode);
		}

		/// <summary>
		/// get all attribute of current element
		/// </summary>
		public List<XAttribute> GetAttributes()
		{
			return rootElement.Attributes().ToList();
		}

		/// <summary>
		/// get value of attribute for name (strAttributeName)
		/// </summary>
		public String GetAttribute(String strAttributeName)
		{
			XAttribute lxAttribute = rootElement.Attribute(strAttributeName);
			if (lxAttribute != null) return lxAttribute.Value;
			return null;
		}


		/// <summary>
		/// get value of attribute for an XName (with namespace)
		/// </summary>
		public String GetAttributeFromXName(XName AttributeXName)
		{
			XAttribute lxAttribute = rootElement.Attribute(AttributeXName);
			if (lxAttribute != null) return lxAttribute.Value;
			return null;
		}

		/// <summary>
		///  return text between current element beign and ending tags
		/// </summary>
		public String GetValue()
		{
			// Concatenated text of all descendant text nodes.
			return rootElement.Value;
		}

		/// <summary>
		/// return child element under current element
		/// </summary>
		public XMLNode GetChildNode(String strNodeName)
		{
			XElement lvElement = GetChildElement(strNodeName);
			if (lvElement == null) return null;
			return new XMLNode(lvElement);
		}

		/// <summary>
		/// return child element with tagname
		/// </summary>
		private XElement GetChildElement(String strTagName)
		{
			try
			{
				foreach (XNode node in rootElement.Nodes())
				{
					if (node is XElement)
					{
						XElement element = (XElement)node;
						if (element.Name.LocalName.Equals(strTagName)) return element;
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// get lvElement list for same lvElement name
		/// </summary>
		public XMLNodeList GetNodeList(String strNodeName)
		{
			XMLNodeList lxNodeList = new XMLNodeList();

			// Direct children only. The string converts to an XName with no namespace, so
			// namespaced elements do not match.
			foreach (XElement element in rootElement.Elements().Where(child => child.Name == strNodeName))
			{
				lxNodeList.AddNode(new XMLNode(element));
			}

			return lxNodeList;
		}
	}

	public class XMLNodeList
	{
		private List<XMLNode> _nodes = new List<XMLNode>();

		public void AddNode(XMLNode node)
		{
			_nodes.Add(node);
		}

		public XMLNode FirstNode()
		{
			if (_nodes.Count > 0)
			{
				return _nodes[(0)];
			}
			return null;
		}

		/// <summary>
		/// An empty list returns null for any index. A non-empty list throws
		/// ArgumentOutOfRangeException for an index outside its range.
		/// </summary>
		public XMLNode GetNode(int index)
		{
			if (_nodes.Count > 0)
			{
				return _nodes[(index)];
			}
			return null;
		}

		public Boolean IsEmpty()
		{
			return (_nodes.Count == 0);
		}

		public XMLNode LastNode()
		{
			if (_nodes.Count > 0)
			{
				return _nodes[(_nodes.Count - 1)];
			}
			return null;
		}

		/// <summary>
		/// Returns the internal list, so changes to it change this XMLNodeList.
		/// </summary>
		public List<XMLNode> Nodes()
		{
			return _nodes;
		}

		public int Size()
		{
			return _nodes.Count;
		}
	}

	public class XMLNoSuchElementException : System.Exception
	{
		private String _strMissingFieldName = String.Empty;

		public XMLNoSuchElementException()
		{
		}

		public XMLNoSuchElementException(String strFieldName) : base("No such lvElement named: " + strFieldName)
		{
			_strMissingFieldName = strFieldName;
		}

		public String getMissingFieldName()
		{
			return _strMissingFieldName;
		}
	}

	public class XMLParseException : System.Exception
	{
		public XMLParseException()
		{
		}

		public XMLParseException(System.String strMessage) : base(strMessage)
		{
		}
	}
}
