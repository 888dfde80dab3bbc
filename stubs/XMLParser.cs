// Stand-in for the public-domain XMLParser / XMLNode / XMLNodeList reader JBXmlReader uses, over
// System.Xml. Paths alternate element name and index and end in an attribute:
// "ROOT>0>table>3>@tag" is attribute tag of the fourth <table> in the first <ROOT>.
using System.Collections.Generic;
using System.Xml;

public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);
		return new XMLNode(doc);
	}
}

public class XMLNode
{
	XmlNode node;

	public XMLNode(XmlNode node)
	{
		this.node = node;
	}

	object Get(string path)
	{
		object cur = this;
		foreach (string bit in path.Split('>'))
		{
			if (cur is XMLNodeList list)
			{
				cur = list[int.Parse(bit)];
				continue;
			}
			XmlNode n = ((XMLNode)cur).node;
			if (bit.StartsWith("@"))
				return n.Attributes[bit.Substring(1)]?.Value;
			XMLNodeList children = new XMLNodeList();
			foreach (XmlNode c in n.ChildNodes)
			{
				if (c is XmlElement && c.Name == bit)
					children.Add(new XMLNode(c));
			}
			cur = children;
		}
		return cur;
	}

	public XMLNodeList GetNodeList(string path)
	{
		return (XMLNodeList)Get(path);
	}

	public string GetValue(string path)
	{
		return Get(path) as string;
	}
}

public class XMLNodeList : List<XMLNode>
{
}
