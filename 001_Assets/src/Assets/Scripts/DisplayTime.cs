/*
 * Shows a time as symbol cells cut from one texture atlas, either as minutes and seconds around a
 * separator or as whole seconds. Start gives each placeholder its own copy of the symbols
 * material. Update redraws through UpdateTime only when the value changes, and uses Time.time when
 * showCurrentTime is set.
 */
using UnityEngine;

[System.Serializable]
public class DisplayTime : MonoBehaviour
{
	public Material symbols;
	public GameObject[] minPlaceholders;
	public GameObject[] secPlaceholders;
	public GameObject[] numPlaceholders;
	public GameObject separator;
	public bool showCurrentTime;
	public bool showAsNumber;
	/*
	 * Seconds.
	 */
	public float time;
	private Material[] minPlaceholders_;
	private Material[] secPlaceholders_;
	private Material[] numPlaceholders_;
	private Material separator_;
	private float lastTime;

	public DisplayTime()
	{
		lastTime = -1;
	}

	private static Vector2 symbolUvScale = new Vector2(0.22222222f, 0.22222222f);

	public virtual Material[] GatherMaterialArray(GameObject[] gos)
	{
		var result = new Material[gos.Length];
		int i = 0;
		for (i = 0; i < gos.Length; i++) {
			gos[i].renderer.material = symbols;
			result[i] = gos[i].renderer.material;
		}
		return result;
	}

	public virtual void Start()
	{
		minPlaceholders_ = GatherMaterialArray(minPlaceholders);
		secPlaceholders_ = GatherMaterialArray(secPlaceholders);
		numPlaceholders_ = GatherMaterialArray(numPlaceholders);
		if (separator) {
			separator.renderer.material = symbols;
			separator_ = separator.renderer.material;
		}
	}

	public virtual void Update()
	{
		var t = time;
		if (showCurrentTime)
			t = Time.time;
		if (lastTime != t)
			UpdateTime(t);
		lastTime = t;
	}

	public virtual void UpdateTime(float t)
	{
		// 125 seconds gives m = 2 and s = 5.
		var m = Mathf.FloorToInt(t/60);
		int s = (int)Mathf.Floor(t % 60);
		if (showAsNumber)
			PrintInt(numPlaceholders_, Mathf.FloorToInt(t), 32);
		else {
			PrintInt(minPlaceholders_, m, 32);
			PrintChar(separator_, 58);
			PrintInt(secPlaceholders_, s, 48);
		}
	}

	public static Vector2 SymbolUvOffset(int v)
	{
		Vector2 result = new Vector2();
		switch (v) {
			case 0:
				result = new Vector2(0, 0);
				break;
			case 1:
				result = new Vector2(1, 0);
				break;
			case 2:
				result = new Vector2(2, 0);
				break;
			case 3:
				result = new Vector2(3, 0);
				break;
			case 4:
				result = new Vector2(0, 1);
				break;
			case 5:
				result = new Vector2(1, 1);
				break;
			case 6:
				result = new Vector2(2, 1);
				break;
			case 7:
				result = new Vector2(3, 1);
				break;
			case 8:
				result = new Vector2(0, 2);
				break;
			case 9:
				result = new Vector2(1, 2);
				break;
			case 58:
				result = new Vector2(2, 2);
				break;
			case 42:
				result = new Vector2(3, 2);
				break;
			case 32:
				result = new Vector2(0, 3);
				break;
		}
		// Cells form a grid of 0.222-wide squares with row 0 at the top, so v = 5 maps to cell
		// (1,1) and gives offset (0.222, 0.556). Codes not in the switch fall back to cell (0,0),
		// the same cell as 0.
		return new Vector2(result.x*symbolUvScale.x, 1-((result.y+1)*symbolUvScale.y));
	}

	public static void PrintInt(Material[] placeholders, int v, int filler)
	{
		int c;
		// Writes the least significant digit first, into placeholders[0], then pads the remaining
		// placeholders with filler once v reaches 0.
		foreach (Material p in placeholders) {
			if (v > 0) {
				c = v % 10;
				v /= 10;
			} else
				c = filler;
			// With filler 32, a zero value still puts code 48 in the first slot. Code 48, which is
			// also the seconds filler, has no case and so draws cell (0,0).
			if (p == placeholders[0] && c == filler && filler == 32)
				c = 48;
			PrintChar(p, c);
		}
	}

	/*
	 * Print char in Material
	 */
	public static void PrintChar(Material m, int c)
	{
		m.mainTextureOffset = SymbolUvOffset(c);
		m.mainTextureScale = symbolUvScale;
	}
}
