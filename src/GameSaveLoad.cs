/*
 * Reads and writes a level as XML. A levelData root holds a rings list of ring elements (x, y,
 * cell) and a strips list of strip elements, each holding stripElement entries (x, y, cell,
 * layer). Load and Save set the shared _FileName to lvl<n>.xml before calling the private reader
 * or writer, so the last call decides the file. Files live in a Level folder under
 * Application.dataPath, and Save also captures a screenshot to a LevelImage folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;

public class GameSaveLoad
{
    /// <summary>
    /// The reader and writer join these with a backslash. The name stays SaveData.xml until Load or
    /// Save replaces it.
    /// </summary>
    private string _FileLocation, _FileName;

    public GameSaveLoad()
    {
        _FileLocation = Application.dataPath + "\\Level";
        _FileName = "SaveData.xml";
    }

    /// <summary>
    /// Loads lvl&lt;level&gt;.xml from the level folder into the caller's variables.
    /// </summary>
    public void Load(int level, ref List<StripElement>[] strips, ref Ring[] rings)
    {
        _FileName = "lvl" + level + ".xml";

        LoadLevelData(ref strips, ref rings);
    }

    public void Save(int level, ref List<StripElement>[] strips, ref Ring[] rings)
    {
        _FileName = "lvl" + level + ".xml";

        Application.CaptureScreenshot(Application.dataPath + "\\LevelImage\\lvl" + level + ".png");
        SaveLevelData(ref strips, ref rings);
    }

    /// <summary>
    /// Saves the current levels config to the harddrive
    /// </summary>
    private void SaveLevelData(ref List<StripElement>[] strips, ref Ring[] rings)
    {
        // Cells and layers are written with ToString, which Enum.Parse and bool.Parse in the
        // reader turn back into values.
        using (XmlWriter xw = XmlWriter.Create(_FileLocation + "\\" + _FileName))
        {
            xw.WriteStartDocument();
            xw.WriteStartElement("levelData");

            // writing Rings
            xw.WriteStartElement("rings");
            for (int i = 0; i < rings.Length; i++)
            {
                xw.WriteStartElement("ring");
                xw.WriteAttributeString("x", rings[i].x.ToString());
                xw.WriteAttributeString("y", rings[i].y.ToString());
                xw.WriteAttributeString("cell", rings[i].color.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            //writing strips
            xw.WriteStartElement("strips");
            for (int i = 0; i < strips.Length; i++)
            {
                xw.WriteStartElement("strip");
                foreach (StripElement se in strips[i])
                {
                    xw.WriteStartElement("stripElement");
                    xw.WriteAttributeString("x", se.x.ToString());
                    xw.WriteAttributeString("y", se.y.ToString());
                    xw.WriteAttributeString("cell", se.color.ToString());
                    xw.WriteAttributeString("layer", se.layer.ToString());
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteEndDocument();
        }
    }

    /// <summary>
    /// Loads the Leveldata from the hard drive
    /// </summary>
    private void LoadLevelData(ref List<StripElement>[] strips, ref Ring[] rings)
    {
        // Parsing is flat. Each strip start tag moves the list in progress into tmpStrips and
        // starts a new one, stripElement tags append to the current list, and the last list is
        // added after the loop. With two strips of 3 and 2 elements, the first is pushed at the
        // second strip tag and the second after the loop.
        List<Ring> tmpRings = new List<Ring>();
        List<List<StripElement>> tmpStrips = new List<List<StripElement>>();
        List<StripElement> tmpStripElements = null;

        using (XmlReader xr = XmlReader.Create(_FileLocation + "\\" + _FileName))
        {
            while (xr.Read())
            {
                if (xr.IsStartElement())
                {
                    switch (xr.Name)
                    {
                        case "ring":
                            tmpRings.Add(new Ring(int.Parse(xr["x"]), int.Parse(xr["y"]), (Cell)Enum.Parse(typeof(Cell), xr["cell"])));
                            break;
                        case "strip":
                            if (tmpStripElements != null)
                            {
                                tmpStrips.Add(tmpStripElements);
                                tmpStripElements = new List<StripElement>();
                            }
                            else
                                tmpStripElements = new List<StripElement>();
                            break;
                        case "stripElement":
                            tmpStripElements.Add(new StripElement(int.Parse(xr["x"]), int.Parse(xr["y"]), (Cell)Enum.Parse(typeof(Cell), xr["cell"]), bool.Parse(xr["layer"])));
                            break;
                    }
                }
            }
        }
        // The ref parameters are replaced with new arrays rather than filled in place.
        rings = tmpRings.ToArray();
        // With no strip tag at all, the list added here is null.
        tmpStrips.Add(tmpStripElements);
        strips = tmpStrips.ToArray();
    }

    private void LoadLevelDataWeb(int level, ref List<StripElement>[] strips, ref Ring[] rings)
    {
        string URL = "//levels.example/WebPage/Level/lvl" + level + ".xml";
        WWW www_reader = new WWW(URL);
        while (!www_reader.isDone)
        {
            Debug.Log("Loading...");
        }

        List<Ring> tmpRings = new List<Ring>();
        List<List<StripElement>> tmpStrips = new List<List<StripElement>>();
        List<StripElement> tmpStripElements = null;

        using (XmlReader xr = XmlReader.Create(new System.IO.StringReader(www_reader.data)))
        {
            while (xr.Read())
            {
                if (xr.IsStartElement())
                {
                    switch (xr.Name)
                    {
                        case "ring":
                            tmpRings.Add(new Ring(int.Parse(xr["x"]), int.Parse(xr["y"]), (Cell)Enum.Parse(typeof(Cell), xr["cell"])));
                            break;
                        case "strip":
                            if (tmpStripElements != null)
                            {
                                tmpStrips.Add(tmpStripElements);
                                tmpStripElements = new List<StripElement>();
                            }
                            else
                                tmpStripElements = new List<StripElement>();
                            break;
                        case "stripElement":
                            tmpStripElements.Add(new StripElement(int.Parse(xr["x"]), int.Parse(xr["y"]), (Cell)Enum.Parse(typeof(Cell), xr["cell"]), bool.Parse(xr["layer"])));
                            break;
                    }
                }
            }
        }
        rings = tmpRings.ToArray();
        tmpStrips.Add(tmpStripElements);
        strips = tmpStrips.ToArray();
    }
}
