/*
 * Keeps one weapon from the wep array active at a time and aims every weapon at a shared target
 * point. Start deactivates all weapons and selects index 0. Update reads the switch, fire and
 * reload keys, but only when usekey is true. FixedUpdate casts a ray from aimLoc and places
 * fcsTarget on the nearest hit outside this object's own hierarchy, or at maxRange straight ahead
 * if nothing is hit.
 */
using UnityEngine;
using Assets.MultiAudioListener;

public class WeaponSelector : MonoBehaviour {

    public Weapon selectedWep;
    public Weapon[] wep;
    public int wepNum;

    private MultiAudioSource audiosource;
    private Transform root;

    private bool usekey = false;//for webGL deployment

    private RaycastHit closecast;

    public Transform aimLoc;
    public bool drawLine = true;
    public Transform fcsTarget;
    public float maxRange = 100f;

    private GameObject newwep;

    void Awake() {

        root = transform.root;
        audiosource = GetComponent<MultiAudioSource>();

    }

    void Start() {

        InitWeps();

    }

    void InitWeps() {

        // The array must hold at least one weapon, since index 0 is selected afterwards.
        for (int i = 0; i < wep.Length; i++) {

            wep[i].wepSetActive(false);
        }
        wepNum = 0;
        selectedWep = wep[wepNum];
        selectedWep.wepSetActive(true);
    }


    void OnGUI() {
    }

    void Update() {
        if (usekey == false)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.C))
        {

            SwitchWep(false);


        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            SwitchWep(true);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SwitchWep(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SwitchWep(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SwitchWep(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            SwitchWep(3);
        }

        // The trigger state is copied every frame, so releasing Fire1 clears it.
        selectedWep.triggersDown = Input.GetButton("Fire1");

        if (Input.GetKeyDown(KeyCode.X)) {
            selectedWep.ReloadAction();
        }
    }

    void FixedUpdate() {

        bool hitsomething = false;
        RaycastHit[] hits = Physics.RaycastAll(aimLoc.position, aimLoc.forward,maxRange);
        float shortest = maxRange;

        for (int i = 0; i < hits.Length; i++) {
            // Hits on colliders that share this object's root are skipped.
            if (hits[i].collider.transform.root != root) {
                float distance = hits[i].distance;

                if (distance < shortest) {
                    closecast = hits[i];
                    shortest = distance;
                }
                fcsTarget.position = closecast.point;
                hitsomething = true;
            }
        }
        if (!hitsomething) {
            fcsTarget.position = aimLoc.position + aimLoc.forward * maxRange;
        }

        // All weapons turn toward the target, including inactive ones, so a newly selected weapon
        // is already aimed.
        foreach (Weapon w in wep) {
            w.LookAtTarget(fcsTarget);
        }
    }

    void OnDrawGizmos() {
        if (drawLine) {
            Debug.DrawLine(aimLoc.position, fcsTarget.position, Color.red);
        }
    }

    public void SwitchWep (bool up)
    {
        if (up) {

            wepNum += 1;

            // Stepping wraps around: with four weapons, going up from 3 gives 0 and going down
            // from 0 gives 3.
            if (wepNum > (wep.Length - 1))
            {

                wepNum = 0;

            }

        } else {

            wepNum -= 1;
            if (wepNum < 0) {

                wepNum = (wep.Length - 1);

            }
        }

        SwitchWep(wepNum);
        audiosource.Play();

    }

    public void SwitchWep(int i)
    {
        // Indices past the end and the weapon already selected are ignored, so number keys beyond
        // the array do nothing.
        if (i >= wep.Length) {

            return;
        }

        if (selectedWep == wep[i]) {
            return;
        }
        selectedWep.wepSetActive(false);
        wepNum = i;
        selectedWep = wep[wepNum];
        selectedWep.wepSetActive(true);

    }

    public void ResetAllWeps() {

        foreach (Weapon w in wep) {
            w.ResetWep();
        }
        // After every weapon resets, selection returns to index 0.
        InitWeps();
    }




}
