/*
 * Per-player camera rig and HUD. It gathers the child cameras and makes the camera array follow a
 * target after other updates. It zooms by narrowing field of view and exposes setters the player
 * controller calls to show hull, score, fuel, weapon, dash and death state. Start picks the
 * minimap texture and icon layer from the parent player's number.
 */
using UnityEngine;
using UnityEngine.UI;

public class p_UIandCam : MonoBehaviour {
    public Camera[] cams;
	public Transform camarrayT;
    Transform rotObj;
	public Transform followTarget;

	public GameObject reticle;
	public GameObject cockpitCanvas;
	public GameObject cockpitGraphic; 
	public GameObject cockpitGraphicBroken; 
	float zoom;
	float zoomBase;

	public GameObject dmg1;
	public GameObject dmg2;
	public GameObject dmg3;
	public float zoomMax = 15f;


	public float zoomrate = 10f;
	public Text currspeedText;
	public Toggle dashtoggle;
    public Text dashcount;

    public Text scoreText;
    public Text ObjectiveText;
    public Text hullText;
	public Toggle chambered;
	public Text weptext;
	public Text fuelText;

	public RenderTexture[] minimaps;
	public RawImage minimapimage;
	public Camera uavcam;
	public GameObject mymapicon;
	

	private void Awake() {
	// Includes inactive cameras. cams[0] and cams[1] must exist, and the first camera's starting
	// field of view becomes both the zoom level and its widest limit.
	cams = GetComponentsInChildren<Camera>(true);
	zoomBase = zoom = cams[0].fieldOfView;

	//Activate masks
	dmg1.transform.parent.gameObject.SetActive(true);
	// The damage overlays' parent and the cockpit graphic's parent are switched on, so their
	// children can be toggled one by one later.
	cockpitGraphic.transform.parent.gameObject.SetActive(true);

	//deactivate cockpit view
	cockpitGraphic.SetActive(false);
	SetCountText(0);
	ObjectiveText.text = "";
	}

	private void Start() {
		SetMiniMap(GetComponentInParent<p_playerController>().myint);
	}

	private void FixedUpdate()
	{
	}

	public void SetTarget (Transform newtarget) {
		followTarget = newtarget;
	}

	private void LateUpdate() { //after all physics been done

		// LateUpdate runs after the frame's other updates, so the rig copies the target's final
		// pose; nothing moves until SetTarget is called.
		if (followTarget == null) {return;}

		camarrayT.position = followTarget.position;
		camarrayT.rotation = followTarget.rotation;


	}

	public void Zoom(float val) {
		// A positive val narrows the view: zoomrate 10, val 1 and a 0.02 s frame remove 2 degrees.
		// The clamp needs zoomMax to be the smaller angle.
		zoom -= val*zoomrate*10f*Time.deltaTime;
		zoom = Mathf.Clamp(zoom, zoomMax, zoomBase);
		cams[0].fieldOfView = zoom;
		cams[1].fieldOfView = zoom;
	}

	void ResetZoom() {
		zoom = zoomBase;
		cams[0].fieldOfView = zoomBase;
		cams[1].fieldOfView = zoomBase;
	}

	public void SwitchCockpitView(bool active) {
	cockpitGraphic.SetActive(active);
	}

	public void OnDeath(bool died) {
	cockpitCanvas.SetActive(!died);
	reticle.SetActive(!died);
	cockpitGraphicBroken.SetActive(died);
	dmg1.SetActive(false);
	dmg2.SetActive(false);
	dmg3.SetActive(false);
	}

	void SetCountText(int score) {
		scoreText.text = "Count: " + score.ToString();
		// A score of five or more also writes the win message.
		if (score >= 5) {
            ObjectiveText.text = "YOU WIN!";
	}
    }

	public void SwitchOver() {	
		scoreText.gameObject.SetActive(true);
		hullText.gameObject.SetActive(true);
		ObjectiveText.gameObject.SetActive(false);
	}
	public void ReflectIntegrity (d_Materiel m) {
		hullText.text = "Hull:" + Mathf.RoundToInt(m.hull) + "/" + m.maxhull;
	}

	public void SetScoreText(string s) {
		scoreText.text = s;
	}

	public void ToggleChambered (bool rechambered) {
		chambered.isOn = rechambered;
	}
	
	public void ChangeWepText(string s) {
		weptext.text = s;
	}
	public void SetFuelText (int fuel) {
		fuelText.text = "Fuel:" + fuel;
	}

	public void ToggleFuelText(bool active) {		
		fuelText.gameObject.SetActive(active);
	}

	public void SetMiniMap(int i) {

		//ugly hack for archer point
		if (i == 0) {i = 1;}

		// Player number 0 is treated as 1. Number i selects texture i-1 and icon layer i+9, so
		// player 2 uses minimaps[1] and layer 11.
		var tex = minimaps[i-1];

		uavcam.targetTexture = tex;
		minimapimage.texture = tex;

		//set map layer
		var layer = i+9; //because base layer is 9

		mymapicon.layer = layer;
	}
}
