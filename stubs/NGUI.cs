// Stand-in for NGUI: only the members that the game's scripts call. Not NGUI's code: a label's text and a
// sprite's name (shown in the engine stand-in's trace), a grid that lays out its active children in a row,
// and the UI camera's ray cast against colliders on the "UI" layer, placed in screen pixels.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string value;
	public string text {
		get { return value; }
		set { this.value = value; Engine.Log(name + " text \"" + value + "\""); }
	}
}

public class UISprite : MonoBehaviour
{
	string value;
	public string spriteName {
		get { return value; }
		set { this.value = value; Engine.Log(name + " sprite \"" + value + "\""); }
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;

	public void Reposition()
	{
		Transform[] shown = Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(c => c.gameObject.activeSelf).ToArray();
		for (int i = 0; i < shown.Length; i++) shown[i].localPosition = new Vector3(i * cellWidth, 0, 0);
		Engine.Log(name + " laid out: " + string.Join(", ", shown.Select(c => c.name)));
	}
}

public class UICamera : MonoBehaviour
{
	public static bool Raycast(Vector3 inPos)
	{
		RaycastHit hit;
		return Physics.Raycast(new Ray(new Vector3(inPos.x, inPos.y, -1000), Vector3.forward), out hit, 2000, 1 << LayerMask.NameToLayer("UI"));
	}
}
