// Stand-in for the sprite and UI toolkit (the tk2d types, global namespace). There is no sprite art
// or text rendering here: sprites and text meshes only hold what the scripts set, and a toggle
// button shows its "On" or "Off" child.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public int spriteId;
	public Vector3 scale = new Vector3(1, 1, 1);
	public Color color = new Color(1, 1, 1, 1);

	/// <summary>
	/// A unit square times scale.
	/// </summary>
	public Bounds GetUntrimmedBounds()
	{
		Bounds bounds = new Bounds();
		bounds.size = new Vector3(scale.x, scale.y, 0);
		return bounds;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = new Color(1, 1, 1, 1);

	public void Commit()
	{
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	bool is_on;

	/// <summary>
	/// Setting it shows the child named "On" and hides the one named "Off" when on, the reverse
	/// when off.
	/// </summary>
	public bool IsOn
	{
		get { return is_on; }
		set
		{
			is_on = value;
			for (int i = 0; i < transform.childCount; ++i)
			{
				GameObject child = transform.GetChild(i).gameObject;
				if (child.name == "On")
					child.SetActive(value);
				else if (child.name == "Off")
					child.SetActive(!value);
			}
		}
	}
}

public static class tk2dUITime
{
	public static float deltaTime;
}
