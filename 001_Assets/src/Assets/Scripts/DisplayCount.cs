/*
 * Shows a row of maxCount copies of a template item, with the first count of them visible and
 * optional empty-slot markers in the rest. Update rebuilds the whole row through UpdateMaxCount
 * when the size or spacing changes. Otherwise it only re-toggles visibility through UpdateCount,
 * which also starts a scale blink on each slot that flips.
 */
using UnityEngine;

[System.Serializable]
public class DisplayCount : MonoBehaviour
{
	public GameObject item;
	public GameObject emptyItem;
	public GameObject specialEmptyItem;
	public bool centered;
	public int count;
	public int maxCount;
	public int specialCount;
	public Vector3 itemOffset;
	public float blinkTime;
	private int lastCount;
	private Vector3 lastItemOffset;
	private GameObject[] items;
	private GameObject[] emptyItems;
	private float[] timeForFX;

	public DisplayCount()
	{
		count = 1;
		maxCount = 1;
		itemOffset = new Vector3(1.0f, 0.0f, 0.0f);
		lastCount = -1;
		items = new GameObject[0];
		emptyItems = new GameObject[0];
		timeForFX = new float[0];
	}

	public virtual void Start()
	{
		UpdateMaxCount();
	}

	public virtual void Update()
	{
		// Keeps at least one slot, and never fewer slots than count.
		maxCount = Mathf.Max(1, maxCount);
		maxCount = Mathf.Max(count, maxCount);
		if (maxCount != items.Length || Vector3.Distance(lastItemOffset, itemOffset) > 0.01f)
			UpdateMaxCount();
		if (lastCount != count)
			UpdateCount();
		lastCount = count;
		lastItemOffset = itemOffset;
		if (blinkTime > 0) {
			for (int i = 0; i < maxCount; i++)
				if (timeForFX[i] > 0) {
					timeForFX[i] -= Time.deltaTime;
					// Scale runs from about 1.84 times the template (sin 1) down to 1 as the timer
					// counts toward zero.
					items[i].transform.localScale = item.transform.localScale * (1f + Mathf.Clamp01(Mathf.Sin(timeForFX[i] / blinkTime)));
				}
		}
	}

	public virtual void UpdateMaxCount()
	{
		foreach (GameObject ua in items)
			Destroy(ua.gameObject);
		foreach (GameObject a in emptyItems)
			if (a)
				Destroy(a.gameObject);
		items = new GameObject[maxCount];
		emptyItems = new GameObject[maxCount];
		timeForFX = new float[maxCount];
		var p = item.transform.position;
		if (centered)
			p -= itemOffset*(maxCount - 1)*0.5f;
		for (var i = 0; i < maxCount; i++) {
			items[i] = Instantiate(item, p, item.transform.rotation) as GameObject;
			items[i].transform.parent = transform;
			var eie = emptyItem;
			// The first specialCount slots use the special marker when one is set.
			if (i < specialCount && specialEmptyItem)
				eie = specialEmptyItem;
			if (eie) {
				emptyItems[i] = Instantiate(eie, p, eie.transform.rotation) as GameObject;
				emptyItems[i].transform.parent = transform;
			} else
				emptyItems[i] = null;
			timeForFX[i] = 0;
			p += itemOffset;
		}
		// Templates are hidden so that only the clones show.
		item.renderer.enabled = false;
		if (emptyItem)
			emptyItem.renderer.enabled = false;
		if (specialEmptyItem)
			specialEmptyItem.renderer.enabled = false;
		UpdateCount();
	}

	public virtual void UpdateCount()
	{
		int a = 0;
		foreach (GameObject ua in items) {
			int c = a++;
			bool oldState = ua.renderer.enabled;
			bool newState = c < count;
			if (oldState != newState)
				timeForFX[a - 1] = blinkTime;
			ua.renderer.enabled = newState;
		}
		a = 0;
		foreach (GameObject b in emptyItems)
			if (b)
				b.renderer.enabled = a++ >= count;
	}
}
