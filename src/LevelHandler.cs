/*
 * Keeps the selected level pack, the current level and the per-pack record of cleared levels, and
 * stores them as XML under the application's persistent data path. Progress lives in levelData.xml
 * as one element per cleared level. Each level also has its own file, first copied from a
 * Resources text asset and then overwritten with the strips and rings whenever a level is saved.
 * SetUpFileandPath has to run before any level file is read or written.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public static class LevelHandler {
	public enum LevelPack {
		Green
	}
	//Level packs
	public static LevelPack CurrentPack = (LevelPack)(-1);
	
	//Levels
	public static bool[] Levels;
	/// <summary>
	/// Indexed by pack number and then by level. Each row holds NumLevelsInPack + 1 entries because
	/// levels are numbered from 0, so Green has entries 0 to 20.
	/// </summary>
	public static bool[][] LevelProgress;
	public static int currentLevel;
	
	//GUI
	
	public static Color LevelPackColor(LevelPack lp) {
		switch (lp)	{
		case LevelPack.Green:
			return StripElement.GetColor(Cell.green);
		}
		
		return new Color(1f, 1f, 0f, 1f);
	}
	
	public static int NumLevelsInPack(LevelPack lp) {
		switch (lp) {
		case LevelPack.Green:
			return 20;
		}
		return -1;
	}
	
	public static void LoadLevel(int lvl) {
		currentLevel = lvl;
		// Level numbers from 0 to the pack's count all open the single Level1 scene. For example,
		// Green level 21 returns to the menu.
		if(lvl > NumLevelsInPack(CurrentPack))
			Application.LoadLevel("Menu");
		else
			Application.LoadLevel("Level1");
	}
	
	public static void LoadNextLevel() {
		LoadLevel(currentLevel+1);
	}
	
	public static void ClearLevel(int lvl) {
		LevelProgress[(int)CurrentPack][lvl] = true;
		SaveLevelProgress();
	}



	/*--LOAD & SAVE____________________________________________-*/
	public static void LoadLevelProgress() {
		//set
		int i=0;
		// Rows are rebuilt empty on every load, so only the levels listed in the file end up
		// marked.
		LevelProgress = new bool[Enum.GetValues(typeof(LevelPack)).Length][];
		foreach(LevelPack lp in Enum.GetValues(typeof(LevelPack))) {
			LevelProgress[i] = new bool[NumLevelsInPack(lp) + 1];
			i++;
		}

		try {
			using (XmlReader reader = XmlReader.Create (Application.persistentDataPath+"/levelData.xml")) {
				while (reader.Read ()) {
					if(reader.IsStartElement()){
						switch (reader.Name) {
						case "lvl":
							// Marks the level named by its pack and level attributes as cleared.
							LevelProgress[Int32.Parse(reader["pack"])][Int32.Parse(reader["data"])] = true;
							break;
						}
					}
				}
			}
		}
		catch {

		}

	}
	
	public static void SaveLevelProgress() {
      
		using (XmlWriter writer = XmlWriter.Create (Application.persistentDataPath+"/levelData.xml")) {
			writer.WriteStartDocument();
			
			/*Write data*/
			writer.WriteStartElement("levelData");
			
			/*levels*/
			for(int i=0; i<LevelProgress.Length; i++) {
				for(int j=0; j<LevelProgress[i].Length; j++) {
					// Only cleared levels are written, so an all-false record gives an empty
					// levelData element.
					if(LevelProgress[i][j]) {
						//Save level info
						writer.WriteStartElement("lvl");
						writer.WriteAttributeString("pack",i.ToString());
						writer.WriteAttributeString("data",j.ToString());
						writer.WriteEndElement();
					}
				}
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}
	}

	public static void DeleteLevelProgress() {
		// First restores every level file from Resources, then rebuilds the progress arrays,
		// clears them and writes the empty record.
		ResetAllLevelData();
		LoadLevelProgress();
		for (int i =0; i<LevelProgress.Length; i++) {
			for (int j=0; j<LevelProgress[i].Length; j++) {
				LevelProgress[i][j] = false;
			}
		}
		SaveLevelProgress();
	}

	public static void UnlockAllLevelProgress() {
		for (int i =0; i<LevelProgress.Length; i++) {
			for (int j=0; j<LevelProgress[i].Length; j++) {
				LevelProgress[i][j] = true;
			}
		}
		SaveLevelProgress();
	}







	public static void SetUpFileandPath() {
		if(!Directory.Exists(Application.persistentDataPath+"/level")) {
			Directory.CreateDirectory(Application.persistentDataPath+"/level");
		}
		foreach(LevelPack lp in Enum.GetValues(typeof(LevelPack))) {
			//create subfolders
			if(!Directory.Exists(Application.persistentDataPath+"/level/"+lp)) {
				Directory.CreateDirectory(Application.persistentDataPath+"/level/"+lp);
			}

			SetUpLevelFiles(lp.ToString(),NumLevelsInPack(lp));
		}
	}

	//set up files for each level in each subfolder
	private static void SetUpLevelFiles(string subfolder, int numLevels) {

		for(int i=0; i<numLevels+1; i++) {
			// Files that already exist are kept, so edits saved to a level survive later setups.
			if(!File.Exists(Application.persistentDataPath+"/level/"+subfolder+"/lvl" + i+".xml")) {
				TextAsset t = (TextAsset) Resources.Load("level/"+subfolder+"/lvl"+i);
				using(StreamWriter stream = File.CreateText(Application.persistentDataPath+"/level/"+subfolder+"/lvl"+i+".xml")) {
					stream.WriteLine(t.text);
				}
			}
		}
	}

	public static void SaveLevelData(ref List<StripElement>[] strips,ref Ring[] rings) {
		// Writes to the file of the current pack and level. Cells are stored by enum name and
		// layer as a bool, which is the form LoadLevelData parses back.
		using (XmlWriter writer = XmlWriter.Create (Application.persistentDataPath+"/level/"+CurrentPack+"/lvl" + currentLevel + ".xml")) {
			writer.WriteStartDocument();
			
			/*Write data*/
			writer.WriteStartElement("levelData");
			

			/*Rings*/
			writer.WriteStartElement("rings");
			for(int i=0; i<rings.Length; i++) {
				//Save level info
				writer.WriteStartElement("ring");
				writer.WriteAttributeString("x",rings[i].x.ToString());
				writer.WriteAttributeString("y",rings[i].y.ToString());
				writer.WriteAttributeString("cell",rings[i].color.ToString());
				writer.WriteEndElement();


			}
			writer.WriteEndElement();

			writer.WriteStartElement("strips");
			for(int i=0; i<strips.Length; i++) {
				writer.WriteStartElement("strip");
				foreach(StripElement se in strips[i]) {
					//Save level info
					writer.WriteStartElement("stripElement");
					writer.WriteAttributeString("x",se.x.ToString());
					writer.WriteAttributeString("y",se.y.ToString());
					writer.WriteAttributeString("cell",se.color.ToString());
					writer.WriteAttributeString("layer",se.layer.ToString());
					writer.WriteEndElement();
		 
					
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			
			writer.WriteEndElement();
			
			writer.WriteEndDocument();

		}
	}
	
	public static void LoadLevelData(ref List<StripElement>[] strips,ref Ring[] rings) {
		List<Ring> ringList = new List<Ring>();
		List<List<StripElement>> strip = new List<List<StripElement>>();
		List<StripElement> nextList = null;
		using (XmlReader reader = XmlReader.Create (Application.persistentDataPath+"/level/"+CurrentPack+"/lvl" + currentLevel + ".xml")) {
			while (reader.Read ()) {
				if(reader.IsStartElement()){
					switch (reader.Name) {
					case "ring":
						ringList.Add(new Ring(  Int32.Parse(reader["x"]),
						                      Int32.Parse(reader["y"]),
						                      (Cell)Enum.Parse(typeof(Cell),reader["cell"])));
						break;
					case "strip":
						// Each strip start element pushes the list collected so far and opens a
						// new one. The list still open at the end is added after the loop.
						if(nextList != null) {
							strip.Add(nextList);
							nextList = new List<StripElement>();
						}
						else {
							nextList = new List<StripElement>();
						}
						break;
					case "stripElement":
						// Assumes a strip start has already been seen, since nextList is only
						// created there.
						nextList.Add(new StripElement(  Int32.Parse(reader["x"]), 
						                              Int32.Parse(reader["y"]),
						                              (Cell)Enum.Parse(typeof(Cell),reader["cell"]),
						                              Boolean.Parse(reader["layer"])));
						break;
					}
				}
			}
		}

		rings = ringList.ToArray();
		strip.Add(nextList);
		strips = strip.ToArray();
	}



	/// <summary>
	/// Overwrites the level file from Resources unconditionally, discarding saved edits.
	/// </summary>
	public static void ResetLevelData(string subfolder, int numLevel) {
		TextAsset t = (TextAsset) Resources.Load("level/"+subfolder+"/lvl"+numLevel);
		using(StreamWriter stream = File.CreateText(Application.persistentDataPath+"/level/"+subfolder+"/lvl"+numLevel+".xml")) {
			stream.WriteLine(t.text);
		}
	}

	public static void ResetAllLevelData() {
		foreach(string lp in Enum.GetNames(typeof(LevelPack))) {
			int numLevels = NumLevelsInPack((LevelPack) Enum.Parse(typeof(LevelPack), lp));
			for(int j=0;j<numLevels+1; j++) {
				ResetLevelData(lp,j);
			}
		}
	}
}
