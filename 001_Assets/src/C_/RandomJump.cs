/*
 * Builds a column of platforms at start by walking upward from startBongo with random angled jumps
 * whose reach grows as the walk goes on. It also moves the markers to the three best heights kept
 * in PlayerPrefs. Each frame it widens the orthographic camera with height and now and then drops
 * a falling foe above the view.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RandomJump : MonoBehaviour
{
	public GameObject startBongo;
	public int maxCount = 256;
	public float minDistance = 1;
	public float maxDistance = 8;
	public float spreadAngle = 75;

	public GameObject[] bongos; // 0 - regular, 1 - follower, 2 - enemy, 3 - for special bonus jump

	public GameObject[] markers;
	public float zoomOutLower = 10;
	public float zoomOutUpper = 30;
	public float zoomOut = 3;
	private float origOrthographicSize = -1;

	public float[] champions = new float[3];

	public GameObject fallFoe;
	/// <summary>
	/// Seconds until the next falling foe, so the first one comes after 30.
	/// </summary>
	private float nextFallFoe = 30;

	public virtual void Start()
	{
		this.origOrthographicSize = Camera.main.orthographicSize;

		Matrix4x4 matrix = new Matrix4x4();

		for (int i = 0; i < 1; i++)
		{
			Vector3 curr = this.startBongo.transform.position;
			float s = curr.y;

			int c = 0;
			for (int n = 0; n < this.maxCount; n++)
			{
				int which = 0;

				// For n = 128 of 256, t is 0.4 + 0.6 × 0.5 = 0.7; the first seven steps use 0.3.
				// Jump length and sideways shift grow with t.
				float t = this.GetT(n, curr.y - s);

				Quaternion rot = Quaternion.AngleAxis(this.GetJumpAngle(t), Vector3.forward);
				matrix.SetTRS(Vector3.zero, rot, Vector3.one);
				Vector3 Calc = curr + matrix.MultiplyVector(Vector3.up) * this.GetJumpDistance(t);
				Calc.x += this.GetJumpShift(t);
				float factor = UnityEngine.Random.Range(t, 1);

				if (n < 40 && n % 7 == 3) which = 1;
				if (n < 30 && n % 7 == 5 && c == 0) which = 2;

				// The first seven steps always move curr to the new platform.
				if (n < 7)
				{
					curr = Calc;
				}
				else if (factor < 0.6f)
				{
					if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
					{
						float sign = UnityEngine.Random.Range(0f, 1f) >= 0.5 ? 1 : -1;
						this.Put(this.bongos[0], Calc + new Vector3(UnityEngine.Random.Range(this.minDistance, this.maxDistance) * sign, UnityEngine.Random.Range(0, this.minDistance), 0));
					}
					curr = Calc;
				}
				else if (factor < 0.95f)
				{
					// Between 0.6 and 0.95 the platform is placed but curr usually stays, so
					// several platforms fan out from one point. c counts them, and the chain ends
					// after the third or when the jump is shorter than minDistance.
					c++;
					if (c > 2 || !(Vector3.Distance(curr, Calc) >= this.minDistance))
					{
						c = 0;
						curr = Calc;
					}
				}
				else
				{
					// In the rare case the jump is stretched a little along its direction, and the
					// special bonus prefab is used when no fan-out is pending.
					Calc += matrix.MultiplyVector(Vector3.up) * UnityEngine.Random.Range(0, this.maxDistance * 0.05f);
					if (c == 0) which = 3;
					c = 0;
					curr = Calc;
				}

				this.Put(this.bongos[which], Calc);
			}
		}

		this.LoadChampions();
	}

	public virtual void Update()
	{
		Vector3 heroPos = Camera.main.transform.position;
		Camera.main.orthographicSize = this.origOrthographicSize + Mathf.InverseLerp(zoomOutLower, zoomOutUpper, heroPos.y * 0.5f) * zoomOut;

		float f = Camera.main.orthographicSize / this.origOrthographicSize;

		if (nextFallFoe <= 0)
		{
			this.nextFallFoe = UnityEngine.Random.Range(3.5f, 10);

			heroPos.y += 7.25f * f;
			heroPos.z = 0;
			GameObject go = Instantiate(fallFoe, heroPos, Quaternion.identity) as GameObject;
			Destroy(go, 5);
		}
		else
		{
			nextFallFoe -= Time.deltaTime;
		}
	}
	
	public virtual void LoadChampions()
	{
		this.champions[0] = PlayerPrefs.GetFloat("Challenge_Best0", -1);
		this.champions[1] = PlayerPrefs.GetFloat("Challenge_Best1", -1);
		this.champions[2] = PlayerPrefs.GetFloat("Challenge_Best2", -1);

		// The last run's peak is read and then cleared, so it is merged only once.
		float f = PlayerPrefs.GetFloat("MaxHeroY", -1);
		PlayerPrefs.SetFloat("MaxHeroY", -1);

		int score = (int)(f / 2);
		OpenFeintFacade.OpenFeintSubmitScore(score);

		Debug.Log(f);
		// Inserts into a descending list: a larger f takes slot i and the old value moves down, so
		// bests 9, 5, 2 with f 6 become 9, 6, 5.
		for (int i = 0; i < 3; i++)
		{
			if (this.champions[i] < f)
			{
				float buf = this.champions[i];
				this.champions[i] = f;
				f = buf;
			}
		}

		this.SaveChampions();

		this.UpdateChampionMarkers();
	}

	public virtual void SaveChampions()
	{
		PlayerPrefs.SetFloat("Challenge_Best0", this.champions[0]);
		PlayerPrefs.SetFloat("Challenge_Best1", this.champions[1]);
		PlayerPrefs.SetFloat("Challenge_Best2", this.champions[2]);
	}

	public virtual void UpdateChampionMarkers()
	{
		for (int i = 0; i < this.markers.Length; i++)
		{
			Vector3 pos = this.markers[i].transform.position;
			// Markers are parked at y -10 unless a positive best places them.
			pos.y = -10;
			this.markers[i].transform.position = pos;
		}

		for (int i = 0; i < 3; i++)
		{
			if (this.champions[i] > 0)
			{
				Vector3 pos = this.markers[i].transform.position;
				pos.y = this.champions[i];
				this.markers[i].transform.position = pos;
			}
		}
	}

	public virtual void Put(GameObject go, Vector3 pos)
	{
		Instantiate(go, pos, Quaternion.identity);
	}

	public virtual float GetT(int n, float dy)
	{
		return (n >= 7 ? 0.4f + 0.6f * n / this.maxCount : 0.3f);
	}

	public virtual float GetJumpAngle(float t)
	{
		return UnityEngine.Random.Range(-this.spreadAngle, this.spreadAngle);
	}
	public virtual float GetJumpDistance(float t)
	{
		return UnityEngine.Random.Range(Mathf.Lerp(this.minDistance, this.maxDistance, Mathf.Clamp01(t * 2 - 1)), Mathf.Lerp(this.minDistance, this.maxDistance, Mathf.Clamp01(t)));
	}
	public virtual float GetJumpShift(float t)
	{
		return UnityEngine.Random.Range(-this.minDistance, this.minDistance) * t * t;
	}
}
