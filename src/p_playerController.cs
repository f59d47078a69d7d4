/*
 * Reads one Xbox controller each frame and forwards stick, trigger and button state to the linked
 * controlled object. It keeps a kill/death tally and pushes score, hull, fuel, speed, dash and
 * damage overlays to the UI rig. An object is linked through LinkControlledObject, which finds the
 * UI, restores the materiel to full health and points the camera at the object's mount. Until
 * then, Update handles only pause and FixedUpdate skips its object and dash work.
 */
using UnityEngine;
using XboxCtrlrInput;

public class p_playerController : DamageDealer {

	public int myint;
	public XboxController ctrl;

	public ControlledObj co;

	m_Mech mechMover;
    public int score;
	public int killcount;
	public int deathcount;


	public override void LinkControlledObject(ControlledObj newco) {
		SetupControlledObj(newco);
	}

	private void Awake() {
	}
	
	private void SetupControlledObj (ControlledObj newco) {

		//Grab intel
		UIandCam = GetComponentInChildren<p_UIandCam>(true);
		// The UI rig is looked up here, including inactive children; later UI calls depend on this
		// having run.
		UIandCam.SwitchOver();


		//Set K:/D: score keeping tracker for multiplayer
		var scoreStr = "K:" + killcount.ToString() + "/D:" + deathcount.ToString();
		UIandCam.SetScoreText(scoreStr);

		//Set controlled object
		co = newco;

		//Grab intel
		materiel = co.GetComponentInChildren<d_Materiel>(true);
		// Materiel is found under the new object, including inactive children, and given this
		// controller as its damage dealer before being restored to full health.
		materiel.thisMaterielDamageDealer = this;

		//Impart Materiel Status and agency to UI if needed
		materiel.FullHealth();
		UIandCam.ReflectIntegrity(materiel);;
		UIandCam.SetTarget(co.camMount);
		// Searched under this controller, not under the controlled object; if none is found, the
		// dash HUD is not updated.
		mechMover = GetComponentInChildren<m_Mech>(true);
	}

	
	void Start () {
	}

	private void OnEnable() {
	}



	void Update() {
		
		// Start toggles pause at any time, while B acts only when time is stopped, so B can
		// unpause but not pause.
		if (XCI.GetButtonDown(XboxButton.Start, ctrl)) {
			g_GameManager.gm.TogglePause();
		}
		
		if (XCI.GetButtonDown(XboxButton.B, ctrl) && Time.timeScale == 0) {
			g_GameManager.gm.TogglePause();
		}
		
		// Pause input works even with no controlled object; everything below needs one.
		if (co == null) {return;}
		
		co.lsy = XCI.GetAxis(XboxAxis.LeftStickY, ctrl);
		co.lsx = XCI.GetAxis(XboxAxis.LeftStickX, ctrl);
		co.rsy = XCI.GetAxis(XboxAxis.RightStickY, ctrl);
		co.rsx = XCI.GetAxis(XboxAxis.RightStickX, ctrl);
		co.rt = XCI.GetAxis(XboxAxis.RightTrigger, ctrl);
		co.lt = XCI.GetAxis(XboxAxis.LeftTrigger, ctrl);

		// Taps fire on the frame a button goes down, while HoldSelect and the bumper flags report
		// held state on every frame.
		if (XCI.GetButtonDown(XboxButton.A, ctrl)) {
			co.TapA();
		}
		if (XCI.GetButtonDown(XboxButton.Y, ctrl)) {
			co.TapY();
		}
		if (XCI.GetButtonDown(XboxButton.X, ctrl)) {
			co.TapX();
		}
		co.HoldSelect = XCI.GetButton(XboxButton.Back, ctrl);
		
		if (XCI.GetButtonDown(XboxButton.RightBumper, ctrl)) {
			co.TapRB();
		}
		
		co.bumpR = XCI.GetButton(XboxButton.RightBumper, ctrl);
		co.bumpL = XCI.GetButton(XboxButton.LeftBumper, ctrl);

		if (XCI.GetButtonDown(XboxButton.LeftBumper, ctrl)) {
			co.TapLB();
		}

		if (XCI.GetDPadDown(XboxDPad.Up, ctrl)) {
			co.TapDPadU();
		}
		if (XCI.GetDPadDown(XboxDPad.Right, ctrl)) {
			co.TapDPadR();
		}
		if (XCI.GetDPadDown(XboxDPad.Left, ctrl)) {
			co.TapDPadL();
		}
		if (XCI.GetDPadDown(XboxDPad.Down, ctrl)) {
			co.TapDPadD();
		}
		
	}
	void FixedUpdate() {
		
		// Mirrors the object's fuel, speed text, position and rotation onto the UI rig.
		if (co!= null) {
			UIandCam.SetFuelText(Mathf.RoundToInt(co.fuel));
			UIandCam.currspeedText.text = co.currSpeedAsString;
			UIandCam.transform.position = co.transform.position;
			UIandCam.transform.eulerAngles = co.transform.eulerAngles;
		}
		

		if (mechMover != null) {
		UIandCam.dashtoggle.isOn = mechMover.dashavailable;

			// Shows the full cooldown when the dash is ready, otherwise the remaining seconds
			// rounded, so 1.4 s left shows 1.
			if (mechMover.dashdelayremaining <= 0) {
			UIandCam.dashcount.text = mechMover.dashdelay.ToString();
			} else {
			UIandCam.dashcount.text = System.Math.Round(mechMover.dashdelayremaining, 0).ToString();
			}
		}

	}

	public void SwitchFuelDrainActive(bool active) {
		// Returns without effect when no UI rig is assigned yet.
		if(UIandCam == null) {
			print ("huh");
			return;
		}
		UIandCam.ToggleFuelText(active);
	}

	//Reporting stuff after, agency resides with controlled object and headset doesn't need to know
	//Just should be able to initiate popup/ie UI, relevant materielupdate for current soul
	
	public override void YouKilled(bool friendlyfire) {
	
		// Friendly kills are logged as errors and do not raise killcount, but the score text is
		// still refreshed.
		if (friendlyfire) {
			Debug.LogError("Betrayal!");
		}
		else {killcount ++;		}
		var scoreStr = "K:" + killcount.ToString() + "/D:" + deathcount.ToString();
		UIandCam.SetScoreText(scoreStr);
	}

	/// <summary>
	/// Each death raises the tally, hides the map icon and shows the broken cockpit; YouRespawned
	/// reverses the UI part.
	/// </summary>
	public override void YouDied () {
		deathcount ++;
		var scoreStr = "K:" + killcount.ToString() + "/D:" + deathcount.ToString();
		UIandCam.SetScoreText(scoreStr);
		UIandCam.mymapicon.SetActive(false);
		UIandCam.OnDeath(true);
	}

	public override void YouRespawned(){
		UIandCam.OnDeath(false);
		UIandCam.mymapicon.SetActive(true);
	}

	void ResetKills() {
		killcount = 0;
	}

	//resides in pilot entity
	public void SwitchView(bool incockpit) {
		UIandCam.SwitchCockpitView(incockpit);
	}

	public override void callMaterielChange (d_Materiel m) {
		UIandCam.ReflectIntegrity (m); 
		// Overlays stack as hull falls. With maxhull 100, a hull of 60 shows dmg1 only, 40 adds
		// dmg2 and 20 adds dmg3. co must be set for the call below.
		UIandCam.dmg1.SetActive(m.hull < m.maxhull*3/4);
		UIandCam.dmg2.SetActive(m.hull < m.maxhull*2/4);
		UIandCam.dmg3.SetActive(m.hull < m.maxhull/4);
		co.ReflectDamage(m);

	}

public void SetController(int i){
	// The int is cast straight to the XboxController enum.
	ctrl = (XboxController)i;
}

public void Reset() {
}

}
