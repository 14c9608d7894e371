/*
 * Keeps the sound on/off setting. It is loaded once on first use and written to Settings.xml in
 * the persistent data folder on every assignment.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public static class SettingsController
{	
	static bool sound;
	
	static SettingsController()
	{
		sound = true;
		Load ();
	}
	
	public static bool Sound {
		get {
			return sound;
		} set {
			sound = value;
			Save();
		}
	}
	
	static void Save()
	{
		using(XmlWriter w = XmlWriter.Create(Application.persistentDataPath + "/Settings.xml"))
		{
			w.WriteStartDocument();
			w.WriteStartElement("doc");
			
			w.WriteStartElement("settings");
			w.WriteAttributeString("sound", sound.ToString());
			w.WriteEndElement();
			
			w.WriteEndElement();
			w.WriteEndDocument();
		}
	}
	
	/// <summary>
	/// Any failure, such as a missing file or an unparsable attribute, is swallowed. sound then
	/// stays true unless a value had already been read.
	/// </summary>
	static void Load()
	{
		sound = true;
		
		try
		{
	  		using(XmlReader r = XmlReader.Create(Application.persistentDataPath + "/Settings.xml"))
			{
				while(r.Read())
				{		
					if(r.IsStartElement())
					{
						switch(r.Name)
						{
							case "settings": sound = bool.Parse(r["sound"]);	break;							
						}
					}
				}	
			}
		}catch{}
	}
}
