/*
 * Loads the text asset Levels/<level> and reads it in one pass at construction. It takes the
 * root's time attribute, then the ground element, deserialized through LevelData into a
 * comma-separated tile list parsed to ints. Every other root child is sorted into a list by its
 * element name, and callers read the public fields afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

/// <summary>
/// Reads the level file Levels/N: its time, the 104 ground tiles (rows from the top, each left to
/// right) and the board objects by element name.
/// </summary>
public class XmlParser {

	public int levelCommonTime;
	public int[] groundTiles;

	public List<BoardObject> chipmunks = new List<BoardObject>();
	public List<BoardObject> houses = new List<BoardObject>();
	public List<BoardObject> portals = new List<BoardObject>();
	public List<BoardObject> arrows = new List<BoardObject>();
	public List<BoardObject> levers = new List<BoardObject>();
	public List<BoardObject> barriers = new List<BoardObject>();
	public List<BoardObject> recoils = new List<BoardObject>();

	public XmlParser(string level) {
		// A missing asset gives null here, and reading its text then throws.
		TextAsset levelData = Resources.Load<TextAsset>("Levels/" + level);
		XDocument doc = XDocument.Parse(levelData.text);
		levelCommonTime = int.Parse(doc.Root.Attribute("time").Value);

		// The ground element goes through LevelData, whose tile attribute fills order.
		XmlSerializer serializer = new XmlSerializer(typeof(LevelData), new XmlRootAttribute("ground"));
		LevelData ground = (LevelData)serializer.Deserialize(doc.Root.Element("ground").CreateReader());
		// A list such as "3, 1,12" gives 3, 1 and 12. The count is not checked, and an empty entry
		// makes int.Parse throw.
		string[] tiles = ground.order.Split(',');
		groundTiles = new int[tiles.Length];
		for (int i = 0; i < tiles.Length; i++) {
			groundTiles[i] = int.Parse(tiles[i].Trim());
		}

		foreach (XElement el in doc.Root.Elements()) {
			string type = el.Name.LocalName;
			if (type == "ground") {
				continue;
			}
			// Position is read before the switch, so every non-ground element needs posx and posy,
			// even one with an unknown name, which is then dropped. A missing dircol just gives
			// null.
			int x = (int)el.Attribute("posx");
			int y = (int)el.Attribute("posy");
			string dircol = (string)el.Attribute("dircol");
			switch (type) {
			case "chipmunk":
				chipmunks.Add(new BoardObject(type, x, y, dircol));
				break;
			case "house":
				houses.Add(new BoardObject(type, x, y, dircol, (string)el.Attribute("active")));
				break;
			case "portal":
				portals.Add(new BoardObject(type, x, y, dircol));
				break;
			case "arrow":
				arrows.Add(new BoardObject(type, x, y, dircol));
				break;
			case "lever":
				levers.Add(new BoardObject(type, x, y, dircol));
				break;
			case "barrier":
				barriers.Add(new BoardObject(type, x, y, dircol));
				break;
			case "recoil":
				recoils.Add(new BoardObject(type, x, y));
				break;
			}
		}
	}
}
