// Stand-in for the XMLPN XML parser (XMLParser, XMLNode, XMLNodeList: nodes as hashtables, read by paths like "info>0>item"), over System.Xml.
using System.Collections;
using System.Text;
using System.Xml;

namespace XMLPN
{
	public class XMLParser
	{
		/// <summary>The document as a node whose keys are the root tag names.</summary>
		public XMLNode Parse(string content)
		{
			var doc = new XmlDocument();
			doc.LoadXml(content);
			var root = new XMLNode();
			root.AddChild(doc.DocumentElement.Name, Read(doc.DocumentElement));
			return root;
		}

		// An element: "@attr" for each attribute, "_text" for its own text, one list per child tag name.
		static XMLNode Read(XmlElement e)
		{
			var node = new XMLNode();
			foreach (XmlAttribute a in e.Attributes) node["@" + a.Name] = a.Value;
			var text = new StringBuilder();
			foreach (XmlNode c in e.ChildNodes)
			{
				if (c is XmlElement child) node.AddChild(child.Name, Read(child));
				else if (c is XmlText || c is XmlCDataSection) text.Append(c.Value);
			}
			node["_text"] = text.ToString().Trim();
			return node;
		}
	}

	public class XMLNodeList : ArrayList
	{
	}

	public class XMLNode : Hashtable
	{
		internal void AddChild(string name, XMLNode child)
		{
			if (!(this[name] is XMLNodeList list)) this[name] = list = new XMLNodeList();
			list.Add(child);
		}

		// Follows a path of keys and list indexes ("info>0>item"); null when a step is missing.
		object Get(string path)
		{
			object at = this;
			foreach (string step in path.Split('>'))
			{
				if (at is XMLNodeList list) at = int.TryParse(step, out int i) && i >= 0 && i < list.Count ? list[i] : null;
				else if (at is XMLNode node) at = node[step];
				else return null;
			}
			return at;
		}

		public XMLNodeList GetNodeList(string path) { return Get(path) as XMLNodeList; }

		public string GetValue(string path) { return Get(path) as string; }
	}
}
