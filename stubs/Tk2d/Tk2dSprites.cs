// Stand-in for the 2D Toolkit (tk2d) sprites, text meshes and fonts: nothing is drawn; each keeps
// the state the scripts set so the host can read it back (a sprite's name, a mesh's text).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	// One name <-> id table shared by every sprite; id 0 is "no sprite".
	static readonly Dictionary<string, int> idsByName = new Dictionary<string, int>();
	static readonly List<string> namesById = new List<string> { "" };

	public int spriteId;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	public int GetSpriteIdByName(string name)
	{
		int id;
		if (!idsByName.TryGetValue(name, out id))
		{
			id = namesById.Count;
			namesById.Add(name);
			idsByName[name] = id;
		}
		return id;
	}

	public void SetSprite(string name)
	{
		spriteId = GetSpriteIdByName(name);
	}

	// Host side: the name of the sprite shown, "" when none.
	public string CurrentSpriteName
	{
		get { return spriteId > 0 && spriteId < namesById.Count ? namesById[spriteId] : ""; }
	}
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public tk2dFontData font;
	public TextAnchor anchor;

	// Rebuilds the mesh in tk2d; there is no mesh here.
	public void Commit()
	{
	}
}

// A font asset, known by its name.
public class tk2dFontData : Object
{
}

namespace tk2dRuntime.TileMap
{
	// Only here so that the scripts' "using tk2dRuntime.TileMap;" resolves; the tile maps are unused.
	public static class TileMapNamespace
	{
	}
}
