/*
 * Plain data record for one board item: a type string, an integer x/y position, and optional
 * dircol and active strings that the shorter constructors leave null.
 */
using UnityEngine;

public class BoardObject {
	public string type;
	public int posx;
	public int posy;
	public string dircol;
	public string active;

	public BoardObject(string setType, int setX, int setY) {
		type = setType;
		posx = setX;
		posy = setY;
	}

	public BoardObject(string setType, int setX, int setY, string setDirCol) {
		type = setType;
		posx = setX;
		posy = setY;
		dircol = setDirCol;
	}

	public BoardObject(string setType, int setX, int setY, string setDirCol, string setActive) {
		type = setType;
		posx = setX;
		posy = setY;
		dircol = setDirCol;
		active = setActive;
	}
}
