/*
 * Loads XML text assets from Unity Resources, selects row nodes, reads child text with a "0"
 * fallback, and writes documents back to disk. A parse error is only logged, so LoadXML returns an
 * empty or partial document rather than null.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class XMLReader : MonoBehaviour
{
	public static XmlDocument LoadXML(string filePath)
	{
		TextAsset textAsset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		MemoryStream input = new MemoryStream(textAsset.bytes);
		XmlReader reader = XmlReader.Create(input);
		XmlDocument xmlDocument = new XmlDocument();
		try
		{
			xmlDocument.Load(reader);
		}
		catch (Exception ex)
		{
			Debug.Log(string.Format("Error loading {0}:\n{1}", textAsset.name, ex));
		}
		return xmlDocument;
	}

	public static XmlNodeList LoadXMLSelectNode(string filePath, string node = "rows/row")
	{
		XmlDocument xmlDocument = XMLReader.LoadXML(filePath);
		if (xmlDocument == null)
		{
			return null;
		}
		return xmlDocument.SelectNodes(node);
	}

	public static string InnerText(XmlNode node, string key)
	{
		XmlNode xmlNode = node.SelectSingleNode(key);
		// A missing child node and text that UtilManager.StringNullCheck flags both give "0".
		if (xmlNode == null || UtilManager.StringNullCheck(xmlNode.InnerText))
		{
			return "0";
		}
		return xmlNode.InnerText;
	}

	public static void SaveXML(string filepath, XmlDocument xmlDoc)
	{
		// Writes only when the file already exists; for a new path nothing is saved and no error
		// is raised.
		if (File.Exists(filepath))
		{
			using (TextWriter textWriter = new StreamWriter(filepath, false, global::System.Text.Encoding.UTF8))
			{
				xmlDoc.Save(textWriter);
			}
		}
	}
}
