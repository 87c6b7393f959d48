/*
 * Loads the info text resource once, parses it as XML and fills the static info_dic with each
 * item's title mapped to its content, guarded by the shared publicvirable.IsLoaded flag.
 */
using UnityEngine;
using System.Collections.Generic;
using XMLPN;

public class GetInfo : MonoBehaviour {
	TextAsset tx = new TextAsset();
	public static Dictionary<string,string> info_dic = new Dictionary<string, string>();

	void Start () {
		LoadInfoFile();
	}

	// Load infos/info
	void LoadInfoFile()
	{
		if(!publicvirable.IsLoaded)
		{
			tx = Resources.Load("infos/info") as TextAsset;
			XMLParser xmlParser=new XMLParser();
			XMLNode xmlNode=	xmlParser.Parse(tx.text);
			foreach(XMLNode xmlItem in xmlNode.GetNodeList("info>0>item"))
			{
				// Dictionary.Add throws on a repeated key, so every item title in the resource
				// must be unique.
				info_dic.Add(xmlItem.GetValue("title>0>_text"),
				             xmlItem.GetValue("content>0>_text"));
			}
		}
	
		publicvirable.IsLoaded = true;
	}
}
