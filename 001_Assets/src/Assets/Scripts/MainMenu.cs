/*
 * Runs a menu scene driven by taps. Update raycasts from the main camera, climbs to the root
 * object hit, and acts on its tag: play a click, highlight, load a level, tap a SmartObject,
 * toggle sound, or switch submenu. SetSubMenu picks a child of /_SubMenu, and FixedUpdate eases
 * the main camera toward it. Level loads are flagged in Update and carried out in OnGUI after the
 * loading texture is drawn.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenu : MonoBehaviour
{
    public AudioClip audioClick;
    private GameObject subMenu;
    /// <summary>
    /// Lowest camera aspect allowed; CompensataAspectRatio divides it by the screen aspect to
    /// rescale objects.
    /// </summary>
    public static float s_minAscpectRatio = 0.66f;
	private bool levelLoadingRequired;
	private string levelLoadingName;
	public Texture2D loadingTex;
	public GameObject soundButton;
	public Texture textureSoundOn;
	public Texture textureSoundOff;
	private GameObject oldGo;
	private GameObject lastSelector;
	private Vector3 lastSelectorScale;
    public virtual void Awake()
    {
        // Both preferences are overwritten on every Awake; the Level 1 key always gets 4 here.
        PlayerPrefs.SetFloat("MusicVolume", this.audio.volume);
        PlayerPrefs.SetInt("Level 1", 4);
    }
    public virtual void Start()
    {
        this.SetSubMenu("Main");
		this.levelLoadingRequired = false;
        // Width/height below 0.66 is raised to 0.66, so 0.5625 becomes 0.66; wider screens keep
        // their own aspect.
        this.camera.aspect = Mathf.Max(this.camera.aspect, MainMenu.s_minAscpectRatio);
        // Sound counts as on when the global listener volume is above 0.5; ToggleAudio only ever
        // sets 0 or 1.
        bool soundOn = AudioListener.volume > 0.5f;
		this.soundButton.renderer.material.mainTexture = ((!soundOn) ? this.textureSoundOff : this.textureSoundOn);
    }
    /// <summary>
    /// Returns true only when the found submenu differs from the current one, and then sends Start
    /// to every SmartObject so they reset. A name with no match under /_SubMenu sets subMenu to
    /// null, which stops the camera easing.
    /// </summary>
    public virtual bool SetSubMenu(string name)
    {
        GameObject oldSubMenu = this.subMenu;
        this.subMenu = GameObject.Find("/_SubMenu/" + name);
        if (this.subMenu != oldSubMenu)
        {
            GameObject[] smartObjects = GameObject.FindGameObjectsWithTag("SmartObject");
			for (int i = 0; i < smartObjects.Length; i++)
            {
                smartObjects[i].SendMessage("Start");
            }
            return true;
        }
        return false;
    }
    public virtual void AudioClick(GameObject go)
    {
        AudioSource.PlayClipAtPoint(this.audioClick, go.transform.position);
    }
    public virtual void FixedUpdate()
    {
        if (this.subMenu)
        {
            // Each fixed step covers 20% of the remaining distance, so the gap shrinks
            // geometrically: 10 units becomes 8, then 6.4.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, this.subMenu.transform.position, 0.2f);
        }
    }
    public virtual void ToggleAudio()
    {
        bool soundOn = AudioListener.volume > 0.5f;
		soundOn = !soundOn;
		AudioListener.volume = ((!soundOn) ? 0 : 1);
		this.soundButton.renderer.material.mainTexture = ((!soundOn) ? this.textureSoundOff : this.textureSoundOn);
    }
    public virtual void Update()
    {
        GameObject gameObject = null;
		// A press clicks on Bongo or Cloud; a drag clicks only when the hit root changes and
		// highlights it; a release clicks on anything but Bongo, then acts on the tag.
		if (Input.GetMouseButtonDown(0))
		{
			gameObject = this.FindLevelSelector();
			if (gameObject && (gameObject.tag == "Bongo" || gameObject.tag == "Cloud"))
			{
				this.AudioClick(gameObject);
			}
			this.oldGo = gameObject;
		}
		else if (Input.GetMouseButton(0))
		{
			gameObject = this.FindLevelSelector();
			if (gameObject && this.oldGo != gameObject)
			{
				if (gameObject.tag == "Bongo" || gameObject.tag == "Cloud")
				{
					this.AudioClick(gameObject);
				}
			}
			this.oldGo = gameObject;
			this.UpdateSelector(gameObject);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			gameObject = this.FindLevelSelector();
			
			if (gameObject && gameObject.tag != "Bongo")
			{
				this.AudioClick(gameObject);
			}
			
			if (gameObject && gameObject.tag == "Bongo")
			{
				// A Bongo loads a level only when its SelectLevelBongo component has levelEnabled
				// above 0; the object's name is used as the scene name.
				if (((SelectLevelBongo)gameObject.GetComponent(typeof(SelectLevelBongo))).levelEnabled > 0)
				{
					this.levelLoadingName = gameObject.name;
					this.levelLoadingRequired = true;
				}
			}
			else if (gameObject && gameObject.tag == "Cloud")
			{
				this.levelLoadingName = gameObject.name;
				this.levelLoadingRequired = true;
			}
			else if (gameObject && gameObject.tag == "SmartObject")
			{
				gameObject.SendMessage("OnTap");
			}
			else if (gameObject && gameObject.tag == "SoundButton")
			{
				this.ToggleAudio();
			}
			else if (gameObject && gameObject.tag == "OpenFeintButton")
			{
				OpenFeintFacade.OpenFeintOpenDashboard();
			}
			else if (gameObject)
			{
				// Any other root object is taken as a submenu name.
				this.SetSubMenu(gameObject.name);
			}
		}
		else
		{
			this.UpdateSelector(null);
		}
		// The Android back key returns to SubMain, or quits when already there, because SetSubMenu
		// then returns false.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !this.SetSubMenu("SubMain"))
		{
			Application.Quit();
		}
    }
    public virtual void UpdateSelector(GameObject selector)
    {
        // The previous highlight gets its saved scale back before a new one is applied, so the
        // 1.25 factor never compounds over held frames; SmartObjects are never enlarged.
        if (this.lastSelector)
        {
            this.lastSelector.transform.localScale = this.lastSelectorScale;
            this.lastSelector = null;
        }
        if (selector && selector.tag != "SmartObject")
        {
            this.lastSelector = selector;
            this.lastSelectorScale = selector.transform.localScale;
            this.lastSelector.transform.localScale = this.lastSelector.transform.localScale * 1.25f;
        }
    }
    public virtual GameObject FindLevelSelector()
    {
        RaycastHit raycastHit = default(RaycastHit);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        GameObject result;
        // Hits within 100 units; the parent chain is climbed so the root's tag and name decide the
        // action.
        if (Physics.Raycast(ray, out raycastHit, 100f))
        {
            GameObject gameObject = raycastHit.collider.gameObject;
            while (gameObject.transform.parent)
            {
                gameObject = gameObject.transform.parent.gameObject;
            }
            result = gameObject;
        }
        else
        {
            result = null;
        }
        return result;
    }
	public virtual void OnGUI()
    {
        // Loading starts here, after the loading texture is drawn in the same GUI pass.
        if (this.levelLoadingRequired)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.loadingTex);
            Application.LoadLevel(this.levelLoadingName);
        }
    }
}
