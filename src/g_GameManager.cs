/*
 * Runs the match from one scene object. In Awake it builds four player controllers from one
 * template and places each at a spawn spot taken from the spawn manager. It then lets the child
 * rules object and the spawn manager set themselves up, sets the tuning readouts to their start
 * values and clears the battle log. Every frame it reads held-key combinations that pause the
 * game, change how many split-screen players are active, kill or respawn a player by number, and
 * step the damage, speed, fuel, hull and overhull settings, each setter refreshing its UI Text.
 * RecordDamage turns reported hits into rows of a scrolling log, merging runs of some hit types.
 * Static gm points at the manager that woke last, and OnPauseToggled tells listeners when pause
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class g_GameManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it holds whichever manager woke last and is null until some Awake has
    /// run.
    /// </summary>
    public static g_GameManager gm;
    public GameObject gamemanagerUI; 
    public GameRules rules;
    public g_spawnManager spawnmanager;
    public GameObject origPlayerController;
    /// <summary>
    /// Always four slots, filled in Awake in slot order with myint 1 to 4; SwitchLPC only toggles
    /// which ones are active, so loops over this array also reach players that are switched off.
    /// </summary>
    public p_playerController[] playerControllers;
    internal Transform casingCollector; //deposits casings casingCollector.parent
    internal Transform LiveFire; //stores stuff like flames and afterburn
    public bool paused;
    //damage scaling, use UI
    public float damagemodinterval = 0.5f; //interval stored here so multiple changers don't need to be rewritten when changing the amount increased per keystroke
    public float damagemod = 1;
    public Text damagemodText;

    // Multiplier for vehicle speed limitations, may not be fully implemented across vehicle types.
    public float speedmodinterval = 0.5f;
    public float speedmod = 1;
    public Text speedvalText;

    //fuel usage
    public bool usefuel;
    public float fuelusemod = 1;
    public float fueluseinterval = 0.1f;
    public Text fueluseText;


    int basehullinterval;
    public int basehullmulti = 1;
    public Text basehulltext;

    public int overhullmulti = 0;
    public Text overhullText;
    int overhullinterval = 1;

    //hull value interval
    public float hullinterval = 25;

    public bool meleeinstakill;
    public Text meleeinstakillText;

    public Scrollbar scrollball;
    public Transform scrollviewcontent;
    public GameObject damagerecordObj;

    public bool storeDamage;
    /// <summary>
    /// Merge state for RecordDamage: the dealer, target, type and summed damage of the pending run
    /// of arty or knife hits; count is how many hits are in the sum, and zero means nothing is
    /// pending.
    /// </summary>
    private DamageDealer storedDamager;
    private d_Materiel storedDamaged;
    private d_antiMateriel.projType storedDamageType;
    private float storedDamage;
    private int count;
    //Local player counts, alt screen layouts
    public int lpc;
    /// <summary>
    /// Per-slot camera viewports in normalised screen units, rebuilt by
    /// SetPlayerCamsRectFromOverlayRects; slots a layout doesn't set keep their older values.
    /// </summary>
    Rect[] rect = new Rect[4];
    public Text playerscountText;

    public bool drawradarspheres;
    void Awake () {
        gm = this;
        //initialize our various spawners, rulesets, etc
        rules = GetComponentInChildren<GameRules>();
        rules.gm = this;
        spawnmanager = GetComponentInChildren<g_spawnManager>();

        //initial player decision
        playerControllers = new p_playerController[4];
        playerControllers[0] = origPlayerController.GetComponent<p_playerController>();
        SetMech(playerControllers[0], 1);
        playerControllers[1] = SpawnPlayer(2);
        playerControllers[2] = SpawnPlayer(3);
        playerControllers[3] = SpawnPlayer(4);

        //Setup to get injection before things like spawnmanager's startup script
        rules.Setup();
        spawnmanager.Setup();

        // Turns on the first Canvas under this object even if it starts inactive, so the readouts
        // set below are showing; the pause panel is hidden again at the end of Awake.
        GetComponentInChildren<Canvas>(true).gameObject.SetActive(true);
        // Puts every setting at its start value: damage and speed x1 and fuel drain off. "O" is
        // not a special case in SetOverHull, so that call only shows the current overhull value.
        SetDamage("R");
        SetSpeed("R");
        SetFuelUse("O");
        SetOverHull("O");
        ResetBattleLog();
        gamemanagerUI.SetActive(false);

        // The two containers are empty children created at runtime, so the scene needs no setup
        // for them.
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.name = "casingsCollector";
        casingCollector = go.transform;
        go = new GameObject();
        go.transform.SetParent(transform);
        go.name = "LiveFire";
        LiveFire = go.transform;
    }
    void Start()
    {
        // Start runs after every object's Awake, so this hides the pause panel again once wake-up
        // is over.
        gamemanagerUI.SetActive(false);
    }
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            TogglePause();
        // Holding P and pressing 2, 3 or 4 sets how many players are active; no key combination
        // picks one player.
        if (Input.GetKey(KeyCode.P))
        {
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SwitchLPC(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SwitchLPC(3);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SwitchLPC(4);
            }
        }

        //these are all live-stuff things
        if (Input.GetKey(KeyCode.K))
        {
            foreach (p_playerController player in playerControllers)
            {
                // The slot number counts up from KeyCode.Alpha0, so myint 3 gives Alpha3. Holding K
                // and pressing 3 kills player 3 at once, and holding R instead respawns them;
                // inactive slots are included.
                if (Input.GetKeyDown(KeyCode.Alpha0 + player.myint))
                {
                    player.materiel.InstaKill();
                }
            }
        }
        if (Input.GetKey(KeyCode.R))
        {
            foreach (p_playerController player in playerControllers)
            {
                if (Input.GetKeyDown(KeyCode.Alpha0 + player.myint))
                    player.co.Respawn();
            }
        }
        // Every tuning block works the same way: hold the letter, then = raises, - lowers, R
        // resets and, where it is handled, O switches the setting off.
        if (Input.GetKey(KeyCode.D))
        {
            if (Input.GetKeyDown(KeyCode.Equals))
            {
                SetDamage("+");
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                SetDamage("-");
            }
            if (Input.GetKeyDown(KeyCode.R))
                SetDamage("R");
        }
        if (Input.GetKey(KeyCode.S))
        {
            if (Input.GetKeyDown(KeyCode.Equals))
            {
                SetSpeed("+");
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                SetSpeed("-");
            }
            if (Input.GetKeyDown(KeyCode.R))
                SetSpeed("R");
        }
        if (Input.GetKey(KeyCode.F))
        {
            if (Input.GetKeyDown(KeyCode.Equals))
            {
                SetFuelUse("+");
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                SetFuelUse("-");
            }
            if (Input.GetKeyDown(KeyCode.R))
                SetFuelUse("R");
            if (Input.GetKeyDown(KeyCode.O))
                SetFuelUse("O");
        }
        if (Input.GetKey(KeyCode.O))
        {
            if (Input.GetKeyDown(KeyCode.Equals))
            {
                SetOverHull("+");
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                SetOverHull("-");
            }
            if (Input.GetKeyDown(KeyCode.R))
                SetOverHull("R");
            if (Input.GetKeyDown(KeyCode.O))
                SetOverHull("O");
        }
        if(Input.GetKey(KeyCode.B))
        {
            if (Input.GetKeyDown(KeyCode.Equals))
            {
                SetBaseHull("+");
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                SetBaseHull("-");
            }
            if (Input.GetKeyDown(KeyCode.R))
                SetBaseHull("R");
        }
        if(Input.GetKey(KeyCode.H))
        {
            
            if (Input.GetKeyDown(KeyCode.Equals))
            {
                SetHulls("+");
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                SetHulls("-");
            }
            if (Input.GetKeyDown(KeyCode.R))
                SetHulls("R");
        }

        // M needs no held key, so it toggles on every press whatever else is held.
        if (Input.GetKeyDown(KeyCode.M))
            ToggleMeleeInstakill(); ;
    }
    /// <summary>
    /// Moves the controller to a random unused spawn spot and ties it to slot set through myint,
    /// the name "Player"+set and the Xbox controller enum value equal to set. It then adds basehull
    /// times overhullmulti as a boon: basehull 100 with overhullmulti 2 adds 200, and the default
    /// of 0 adds nothing.
    /// </summary>
    public void SetMech(p_playerController playerController, int set)
    {
        Transform origspawnspot = spawnmanager.GetRandomSpawnSpot();
        playerController.transform.position = origspawnspot.position;
        playerController.transform.rotation = origspawnspot.rotation;
        // GetComponentInChildren also checks the object itself, and true lets it find the
        // component on inactive children.
        p_playerController p0 = playerController.GetComponentInChildren<p_playerController>(true);
        p0.enabled = true;
        p0.myint = set;
        playerController.ddName = "Player" + set;
        p0.ctrl = (XboxCtrlrInput.XboxController)set;
        // When materiel hasn't been set, LinkToDamageDealer runs on the child ControlledObj before
        // AddBoon reads materiel.
        if (p0.materiel == null)
        {
            p0.GetComponentInChildren<ControlledObj>().LinkToDamageDealer();
            print("fuck");
        }
        p0.materiel.AddBoon(p0.materiel.basehull * overhullmulti);
    }
    internal p_playerController SpawnPlayer(int set)
    {
        GameObject go = Instantiate(origPlayerController);
        p_playerController player = go.GetComponent<p_playerController>();
        SetMech(player, set);
        return player;
    }
    public void TogglePause()
    {
        // The new time scale comes from the old flag: unpaused gives 0, which freezes scaled time
        // and physics, and paused gives 1. The event fires after the flag and panel change, so
        // listeners see the new state, and the null check skips it when nobody has subscribed.
        Time.timeScale = paused ? 1 : 0;
        paused = !paused;
        gamemanagerUI.SetActive(paused);
        if (OnPauseToggled != null) OnPauseToggled();
    }
    public delegate void PauseAction();
    /// <summary>
    /// Static, so subscribers are shared by every manager and stay registered across scene loads
    /// until they unsubscribe.
    /// </summary>
    public static event PauseAction OnPauseToggled;

    /// <summary>
    /// Steps by damagemodinterval: from 1, two "+" give 2 and one "-" gives 0.5, while R returns to
    /// 1. Any other string only refreshes the text.
    /// </summary>
    internal void SetDamage(string s)
    {
        if (s == "+") damagemod += damagemodinterval;
        if (s == "-") damagemod -= damagemodinterval;
        if (s == "R") damagemod = 1;
        damagemodText.text = "Damage Level set to x" + damagemod;
    }
    internal void SetSpeed(string s)
    {
        if (s == "+") speedmod += speedmodinterval;
        if (s == "-") speedmod -= speedmodinterval;
        if (s == "R") speedmod = 1;
        // Floor at zero: from 0.5, "-" gives 0 and a further "-" stays at 0.
        if (speedmod < 0) speedmod = 0;
        speedvalText.text = "Speed Limit set to x" + speedmod;
    }
    /// <summary>
    /// "O" is the only way to switch drain off, and every other call, R and "+" included, switches
    /// drain back on for all four slots. After "O", a "+" gives 0.1/s.
    /// </summary>
    internal void SetFuelUse(string s)
    { 
        if (s == "+") fuelusemod += fueluseinterval;
        if (s == "-") fuelusemod -= fueluseinterval;
        if (s == "R") fuelusemod = 1;
        if(s == "O")
        {
            fuelusemod = 0;
            foreach (p_playerController player in playerControllers)
            {
                player.SwitchFuelDrainActive(false);
            }
            fueluseText.text = "Fuel Use Disabled";
        }
        else
        {
            foreach (p_playerController player in playerControllers)
            {
                player.SwitchFuelDrainActive(true);
            }
            fueluseText.text = "Fuel Use set to x" + fuelusemod + "/s";
        }
    }
    /// <summary>
    /// Steps by overhullinterval, which is 1, and never drops below 0; R puts it back to 1. Only
    /// the value and its text change here.
    /// </summary>
    internal void SetBaseHull(string s)
    {
        if (s == "+") basehullmulti += overhullinterval;
        if (s == "-") basehullmulti -= overhullinterval;
        if (basehullmulti < 0) basehullmulti = 0;
        if (s == "R")
        {
            basehullmulti = 1;
            basehulltext.text = "BaseHullMod set to x1";

        }
        else
        {
            basehulltext.text = "BaseHullMod set to x" + basehullmulti;

        }
    }
    /// <summary>
    /// Floored at 0, and R also returns it to 0 with the "Disabled" text. SetMech reads
    /// overhullmulti, so players already placed keep the boon they got at that time.
    /// </summary>
    internal void SetOverHull(string s)
    {
        if (s == "+") overhullmulti += overhullinterval;
        if (s == "-") overhullmulti -= overhullinterval;
        if (overhullmulti < 0) overhullmulti = 0;
        if (s == "R")
        {
            overhullmulti = 0;
            overhullText.text = "OverHull Disabled";

        }
        else
        {
            overhullText.text = "OverHull Capacity set to +" + overhullmulti;

        }
    }

    /// <summary>
    /// Acts on all four slots, active or not: each "+" or "-" press adds a boon of 25 or -25, and R
    /// calls FullHealth on each one.
    /// </summary>
    internal void SetHulls(string s)
    {
        if (s == "+")
        {
            foreach (p_playerController player in playerControllers)
            {
                player.materiel.AddBoon(25);
            }
        }
        if (s == "-")
        {
            foreach (p_playerController player in playerControllers)
            {
                player.materiel.AddBoon(-25);
            }
        }
        if (s == "R")
        {
            foreach (p_playerController player in playerControllers)
            {
                player.materiel.FullHealth();
            }
        }

    }

    internal void ToggleMeleeInstakill()
    {
        meleeinstakill = !meleeinstakill;
        meleeinstakillText.text = meleeinstakill ? "MeleeInstakill" : "Normal Melee";
    }

    public void BattleLogToTop(bool top)
    {
        // Jumps the log scrollbar to one end: 0 when top is true, 1 otherwise.
        if (top) scrollball.value = 0;
        else scrollball.value = 1;
    }
    public void ResetBattleLog()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating the
        // content transform doesn't disturb the loop.
        foreach (Transform t in scrollviewcontent)
        {
            Destroy(t.gameObject);
        }
    }
    public void RecordDamage(DamageDealer damager, d_Materiel damaged, d_antiMateriel.projType type, float dmg, bool dead)
    {
        // The target's name comes from its own damage dealer when it has one, otherwise from the
        // buckstop object above it; hits with no dealer are never written.
        if (damaged == null) return;
        string ddamaged;
        if (damaged.thisMaterielDamageDealer != null)
        {
            ddamaged = damaged.thisMaterielDamageDealer.getddName;
        }
        else
        {
            ddamaged = damaged.GetComponentInParent<buckstop>().name;
        }
        if (damager != null)
            if (!storeDamage)
            {
                // With merging off, every hit becomes its own row, rounded to the nearest whole
                // number with the enum name appended, e.g. 12.6 arty gives "13d-arty"; grey marks
                // a killing hit.
                AddToBattleLog(damager.getddName, Mathf.RoundToInt(dmg) + "d-" + type, ddamaged, dead ? Color.gray : Color.white);
            }
            else
            {
                // A hit with the same dealer, target and type as the pending run is added to it:
                // arty hits of 10, 12.4 and 8 make 30.4 with count 3. If the third hit kills,
                // "30d-3arty" is written in grey and the run is cleared.
                if (type == storedDamageType && damager == storedDamager && damaged == storedDamaged)
                {
                    storedDamage += dmg;
                    count++;
                    if (dead)
                    {
                        AddToBattleLog(storedDamager.getddName, Mathf.RoundToInt(storedDamage) + "d-" + count + storedDamageType, ddamaged, Color.gray);
                        storedDamager = null;
                        storedDamaged = null;
                        storedDamage = count = 0;
                    }
                }
                else
                {
                    // A different hit ends the run, so the pending hits are written as one white
                    // row, naming the run's own target, before the new hit is handled.
                    if (count != 0)
                        AddToBattleLog(storedDamager.getddName, Mathf.RoundToInt(storedDamage) + "d-" + count + storedDamageType, storedDamaged.thisMaterielDamageDealer != null ? storedDamaged.thisMaterielDamageDealer.getddName : storedDamaged.GetComponentInParent<buckstop>().name, Color.white);

                    // Only arty and knife hits that don't kill start a new run with count 1 and are
                    // held back. Any other hit is written at once, and count is zeroed so no earlier
                    // run is flushed later.
                    if (!dead && (type == d_antiMateriel.projType.arty || type == d_antiMateriel.projType.knife))
                    {
                        storedDamager = damager;
                        storedDamaged = damaged;
                        storedDamageType = type;
                        storedDamage = dmg;
                        count = 1;
                    }
                    else
                    {
                        storedDamager = null;
                        storedDamaged = null;
                        count = 0;
                        AddToBattleLog(damager.getddName, Mathf.RoundToInt(dmg) + "d 1" + type, ddamaged, dead ? Color.gray : Color.white);
                    }
                }
            }
    }

    void AddToBattleLog(string damager, string damage, string damaged, Color c)
    {
        // The row prefab needs at least four Text components in child order: time, dealer, damage
        // and target; its Image is tinted with c.
        GameObject startobj = Instantiate(damagerecordObj, scrollviewcontent);
        startobj.GetComponent<Image>().color = c;
        Text[] t = startobj.GetComponentsInChildren<Text>();
        t[0].text = gettime();
        t[1].text = damager + ">";
        t[2].text = damage;
        t[3].text = ">" + damaged;
    }
    string gettime()
    {
        // Local wall-clock time in 24-hour form, not game time, so timestamps keep moving while
        // the game is paused.
        return System.DateTime.Now.ToString("HH:mm:ss");
    }
    public void SwitchLPC(int newlpc)
    {
        // Activates the first newlpc slots and deactivates the rest, e.g. 3 turns slots 0 to 2 on
        // and slot 3 off, then lays out the cameras and updates the label.
        lpc = newlpc;
        for (int i = 0; i < playerControllers.Length; i++)
        {
            if (i < lpc)
            {
                playerControllers[i].gameObject.SetActive(true);
            }
            else
            {
                playerControllers[i].gameObject.SetActive(false);
            }
        }
        SetPlayerCamsRectFromOverlayRects(newlpc);
        playerscountText.text = "Players set at " + lpc;
    }

    void SetPlayerCamsRectFromOverlayRects(int lpc)
    {
        // Camera.rect uses 0 to 1 with its origin at the bottom left. The top strip b (10%) is
        // left for UI, so each row is z/2 = 0.45 high: with two players slot 0 gets (0, 0.45, 1,
        // 0.45) and slot 1 gets (0, 0, 1, 0.45). Three players put slot 0 across the top and split
        // the bottom, and four make 0.5 by 0.45 quadrants.
        float b = .1f; //ui image percentage, addition y values
        float z = 1f - b; //y values
        float x = 0; //addition x values
        float y = 1 - x;

        switch (lpc)
        {
            case 1:
                rect[0] = new Rect(x, 0, y, z);
                break;
            case 2:
                rect[0] = new Rect(x, z / 2, y, z / 2);
                rect[1] = new Rect(x, 0, y, z / 2);
                break;
            case 3:
                rect[0] = new Rect(x, z / 2, y, z / 2);
                rect[1] = new Rect(x, 0, y / 2, z / 2);
                rect[2] = new Rect(x + y / 2, 0, y / 2, z / 2);
                break;
            case 4:
                rect[0] = new Rect(x, z / 2, y / 2, z / 2);
                rect[1] = new Rect(x + y / 2, z / 2, y / 2, z / 2);
                rect[2] = new Rect(x, 0, y / 2, z / 2);
                rect[3] = new Rect(x + y / 2, 0, y / 2, z / 2);
                break;
        }


        for (int i = 0; i < lpc; i++)
        {
            // Every camera under the slot, inactive ones included, gets the same viewport.
            Camera[] cams = playerControllers[i].GetComponentsInChildren<Camera>(true);
            for (int a = 0; a < cams.Length; a++)
            {
                cams[a].rect = rect[i];
            }
        }
    }

    public void BackToMain()
    {
        // Time.timeScale is global and survives scene loads, so it is reset first; otherwise
        // leaving from the pause menu would start the next scene frozen.
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync("RootScene");
    }
    public void RestartScene()
    {
        Time.timeScale = 1;
        // Reloads the current scene by name after the same time scale reset.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
