/*
 * Keeps the camera on the Player-tagged object each LateUpdate and moves objects found by fixed
 * paths under /__LEVEL_SETUP with it: a lagging follower, a scrolling background texture, an
 * in-game display, and a wall and extra background scaled by the camera's zoom, plus a guide arrow
 * pointing at the target Home returns. Start caches offsets, original scales and
 * origOrthographicSize, which LateUpdate divides by to get the zoom factor. Each optional object
 * is skipped when it was not found.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class CameraFollow : MonoBehaviour
{
	public bool alwaysUp;
	public GameObject follower;
	public Vector2 backgroundOffset;
	public Vector2 backgroundSpeed;

	private Transform hero;
	private Vector3 deltaFollowerPos;
	private GameObject inGameDisplay;
	private Vector3 deltaInGameDisplayPos;
	private GameObject background;
	private GameObject backgroundEx;
	private GameObject wall;
	private Home home;
	private GameObject guide;
	public Texture guideHomeTexture;
	public Texture guideStarTexture;
	private float origOrthographicSize;
	private Vector3 inGameDisplayOrigScale;
	private Vector3 backgroundExOrigScale;
	private Vector3 wallOrigScale;

	public CameraFollow()
	{
		backgroundOffset = new Vector2(0, 0);
		backgroundSpeed = new Vector2(0.01f, 0.01f);
		// Placeholder until Start reads the real size from Camera.main.
		origOrthographicSize = -1f;
	}

	public virtual void Start()
	{
		hero = GameObject.FindWithTag("Player").transform;
		if (follower)
			deltaFollowerPos = follower.transform.position - transform.position;
		background = GameObject.Find("/__LEVEL_SETUP/Background");
		backgroundEx = GameObject.Find("/__LEVEL_SETUP/Main Camera/Background");
		inGameDisplay = GameObject.Find("/__LEVEL_SETUP/InGameDisplay");
		wall = GameObject.Find("/__LEVEL_SETUP/Wall");
		if (inGameDisplay)
			deltaInGameDisplayPos = inGameDisplay.transform.position - transform.position;
		var homeGO = GameObject.FindWithTag("Finish");
		if (homeGO)
			home = (Home)homeGO.GetComponent(typeof(Home));
		guide = GameObject.Find("/__LEVEL_SETUP/Guide");
		
		origOrthographicSize = Camera.main.orthographicSize;
		if (inGameDisplay)
			inGameDisplayOrigScale = inGameDisplay.transform.localScale;
		if (backgroundEx)
			backgroundExOrigScale = backgroundEx.transform.localScale;
		if (wall)
			wallOrigScale = wall.transform.localScale;
		// Only raises the aspect to at least MainMenu.s_minAscpectRatio, never lowers it.
		camera.aspect = Mathf.Max(camera.aspect, MainMenu.s_minAscpectRatio);
	}

	public virtual void LateUpdate()
	{
        if (!Camera.main || !Camera.main.enabled)
			return;

		// k is zoom relative to Start: size 10 now against 5 at Start gives k=2, doubling display
		// offset and scales below.
		float k = Camera.main.orthographicSize / origOrthographicSize;

		float x = hero.transform.position.x;
		var p = transform.position;
		p.x = x;
		transform.position = p;
		float y = hero.transform.position.y;
		// With alwaysUp the camera only rises; y never falls below its current height.
		if (alwaysUp)
			y = Mathf.Max(y, transform.position.y);
		p = transform.position;
		p.y = y;
		transform.position = p;
		if (follower) {
			// A lerp factor of 0.01 moves the follower 1% of the remaining gap per frame; the next
			// lines keep it no lower than 3.5 times its vertical offset from the camera.
			follower.transform.position = Vector3.Lerp(follower.transform.position, transform.position + deltaFollowerPos, 0.01f);
			y = Mathf.Max(follower.transform.position.y, transform.position.y + deltaFollowerPos.y*3.5f);
			p = follower.transform.position;
			p.y = y;
			follower.transform.position = p;
		}
		if (background) {
			p = background.transform.position;
			p.x = transform.position.x;
			background.transform.position = p;
			p = background.transform.position;
			p.y = transform.position.y;
			background.transform.position = p;
			var p1 = background.renderer.sharedMaterial.mainTextureOffset;
			p1.x = transform.position.x*backgroundSpeed.x + backgroundOffset.x;
			// sharedMaterial is the material asset itself, so the offset change is seen by every
			// renderer sharing it.
			background.renderer.sharedMaterial.mainTextureOffset = p1;
			var p2 = background.renderer.sharedMaterial.mainTextureOffset;
			// The vertical offset is clamped to [-0.15, 0.145]; with speed 0.01 and no offset,
			// camera y 10 gives 0.1-0.15 = -0.05.
			p2.y = Mathf.Clamp(transform.position.y*backgroundSpeed.y-0.15f + backgroundOffset.y, -0.15f, 0.145f);
			background.renderer.sharedMaterial.mainTextureOffset = p2;
		}
		if (inGameDisplay) {
			inGameDisplay.transform.position = transform.position + deltaInGameDisplayPos*k;
			inGameDisplay.transform.localScale = inGameDisplayOrigScale*k;
			if (wall)
				wall.transform.localScale = wallOrigScale*k;
			if (backgroundEx)
				backgroundEx.transform.localScale = backgroundExOrigScale*k;
		}
		if (guide) {
			var target = home.GetGuideTarget();
			var desiredDistanceFromCenter = 0.1f;
			var positionMod = Mathf.Abs(Mathf.Sin(Time.time*3f))*0.15f;
			var z = guide.transform.position.z;
			// The texture shows home when the target is the Home object itself, otherwise the
			// star.
			if (target == home.gameObject)
				guide.renderer.sharedMaterial.mainTexture = guideHomeTexture;
			else
				guide.renderer.sharedMaterial.mainTexture = guideStarTexture;
			if (target) {
				var p_ = Camera.main.WorldToViewportPoint(target.transform.position);
				p_.z = 0.5f;
				// Viewport box centred at (0.5,0.5), 1.1 wide and 1.04 high; only targets outside
				// it get an arrow placed at the edge.
				Bounds bounds = new Bounds(Vector3.one*0.5f, new Vector3(0.9f + desiredDistanceFromCenter*2, 0.84f + desiredDistanceFromCenter*2, 1f));
				if (!bounds.Contains(p_)) {
					float dist = 0f;
					// The ray runs from the target toward the viewport centre; IntersectRay gives
					// the distance to the box edge, and the arrow goes 0.1 further inward before
					// converting back to world space.
					Ray ray = new Ray(p_, Vector3.one*0.5f-p_);
					if (bounds.IntersectRay(ray, out dist)) {
                        // The two extra rotations follow LookRotation in this order, the same as
                        // in the on-screen branch below.
                        guide.transform.rotation = Quaternion.LookRotation(-ray.direction, Vector3.forward);
                        guide.transform.rotation = guide.transform.rotation * Quaternion.Euler(0, 180, 0);
                        guide.transform.rotation = guide.transform.rotation * Quaternion.Euler(-90, 0, 0);

                        guide.transform.position = Camera.main.ViewportToWorldPoint(ray.GetPoint(dist + desiredDistanceFromCenter));
					}
				} else {
					// For an on-screen target the guide sits up-left of it, bobbing by up to 0.15
					// with |sin(3t)|; dir is not normalized, so the world offset is that length
					// times √2.
					Vector3 dir = new Vector3(-1, 1, 0);
					var distance = 0.75f;
					guide.transform.position = target.transform.position + dir*(distance + positionMod);
					guide.transform.rotation = Quaternion.LookRotation(-dir, Vector3.forward);
					guide.transform.rotation = guide.transform.rotation * Quaternion.Euler(0, 180, 0);
					guide.transform.rotation = guide.transform.rotation * Quaternion.Euler(-90, 0, 0);
				}
			}
			// Restores the guide's original z, which viewport conversion and target-relative
			// placement both change.
			var p1 = guide.transform.position;
			p1.z = z;
			guide.transform.position = p1;
		}
	}
}
