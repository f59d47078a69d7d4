/*
 * Projectile weapon. Update fires while the trigger is down, if fullAuto is set or the trigger was
 * released since the last attempt, and advances reloading. FixedUpdate times the muzzle flash and
 * the rechamber delay. Each shot spawns a projectile under the game manager's LiveFire, with an
 * optional casing, flash, sound and recoil, then spends a round and starts a reload when the
 * magazine is empty. Looping audio plays while firing and stops on release, reload, pause, disable
 * or zero time scale.
 */
using System;
using UnityEngine;

public class d_wep_Gun : Weapon
{
    private float rechamberingProgress = 0;

    public Transform Spawn;

    public Rigidbody projectile;

    public Rigidbody Shell;
    public Transform ejectPort;
    public float ejectForce = 5;
    public float ejectvarianc = 0.5f;
    public float rechamberingRate = 0.1f;
    public int currAmmo;
    public float remagRate;
    private float remagProgress;
    public bool remagging;
    public int magsize;
    public int magcount;
    /// <summary>
    /// Spare magazines left. currAmmo is the count inside the current magazine.
    /// </summary>
    private int internalmagcount;

    public Transform recoiler;
    public float kickUpside = 0.5f, kickSideways = 0.5f;
    public GameObject muzzleFlash;
    public bool usemuzzleflash = true;
    private bool muzzleflashactive;
    public float flashdura = 0.05f;
    public float flashduraremain;
    /// <summary>
    /// Ejected casings are destroyed after this many seconds.
    /// </summary>
    private const float shelldura = 10;
    private const float bulletdura = 20;
    public float velomod = 1;
    private bool origaudiostate;
    public bool loopaudio;
    private Assets.MultiAudioListener.MultiAudioSource audioSource;

    public override void ResetWep()
    {
        currAmmo = magsize;
        internalmagcount = magcount;
        rechambered = true;
        remagging = false;
        muzzleFlash.SetActive(false);
        SetWepStateTextAndCallDamageDealer();
    }

    void Awake()
    {
        myDamageDealer = GetComponentInParent<DamageDealer>();
        audioSource = GetComponent<Assets.MultiAudioListener.MultiAudioSource>();
        // The inspector value is overwritten by the audio source's own Loop setting.
        loopaudio = audioSource.Loop;
        ResetWep();
    }

    void OnEnable()
    {
        g_GameManager.OnPauseToggled += PauseAudio;
    }

    void OnDisable()
    {
        g_GameManager.OnPauseToggled -= PauseAudio;
        if (loopaudio)
            audioSource.Stop();
    }

    void PauseAudio()
    {
        //loopers only
        if (!loopaudio)
            return;
        if (g_GameManager.gm.paused)
        {
            // Remembers whether the loop was playing, so unpausing only resumes it in that case.
            origaudiostate = audioSource.IsPlaying;
            audioSource.Stop();
        }
        else
        {
            if (origaudiostate)
                audioSource.Play();
        }
    }

    void Update()
    {
        if (triggersDown)
        {
            // For semi-auto fire, Fire clears releasedTrigger, and it is only set again once the
            // trigger is up.
            if (!remagging && (fullAuto || releasedTrigger))
            {
                Fire();
            }
        }
        else
        {
            releasedTrigger = true;
            //turns off loop audio if trigger not down.
            if (loopaudio && audioSource.IsPlaying)
                audioSource.Stop();
        }
        if (remagging)
        {
            ReMag();
        }
    }

    void FixedUpdate()
    {
        if (muzzleflashactive)
        {
            if (flashduraremain <= 0)
            {
                muzzleFlash.SetActive(false);
                muzzleflashactive = false;
            }
            else
            {
                flashduraremain -= Time.deltaTime;
            }
        }
        // Rechambering pauses while the magazine is empty.
        if (!rechambered && currAmmo > 0)
        {
            Rechamber();
        }
        if (selected)
        {
            // The chambered indicator is refreshed on every physics step while the weapon is
            // selected.
            myDamageDealer.UIandCam.ToggleChambered(rechambered);
        }
        if (Time.timeScale == 0)
            audioSource.Stop();
    }

    public override void ReloadAction()
    {
        // A reload is refused with no spare magazines, a full magazine, or a reload already
        // running.
        if (internalmagcount <= 0 || currAmmo >= magsize ||remagging)
        {
            return;
        }                    
        remagging = true;
        remagProgress = remagRate;
    }

    void ReMag()
    {
        // Counts down from remagRate. When it ends, the magazine refills to magsize whatever was
        // left in it. For example, 3/30 with 2 spares becomes 30 rounds with 1 spare.
        remagProgress -= Time.deltaTime;
        if (remagProgress <= 0)
        {
            remagging = false;
            currAmmo = magsize;
            internalmagcount--;
        }
        SetWepStateTextAndCallDamageDealer();
        if (loopaudio && audioSource.IsPlaying)
            audioSource.Stop();
    }

    void SetWepStateTextAndCallDamageDealer()
    {
        if (selected)
        {
            if (!remagging)
            {
                // Gives, for example, "Name:30/2" for 30 rounds and 2 spare magazines.
                wepState = wepName + ":" + currAmmo.ToString() + "/" + internalmagcount.ToString();
            }
            else
            {
                // Shows the rounded seconds left and the spare count before and after. For
                // example, 1.6s left with 2 spares reads "Name-Reloading:2(2>1)".
                wepState = wepName+"-Reloading:" + Mathf.RoundToInt(remagProgress) + "(" + internalmagcount + ">" + (internalmagcount - 1) + ")";
            }
            myDamageDealer.callWepChange(this);
        }
        
    }

    void FlashMuzzle()
    {
        muzzleFlash.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.value * 360, Vector3.forward);
        muzzleFlash.gameObject.SetActive(true);
        muzzleflashactive = true;
        flashduraremain = flashdura;
    }

    void Rechamber()
    {
        // Runs from FixedUpdate. Once rechamberingRate seconds have passed after a shot, the next
        // one is allowed.
        rechamberingProgress -= Time.deltaTime;
        if (rechamberingProgress <= 0)
        {
            rechambered = true;
        }
    }

    public void Fire()
    {
        // Cleared even when the shot is blocked, so a semi-auto gun needs a fresh press after
        // rechambering.
        releasedTrigger = false;
        if (!rechambered || currAmmo <= 0)
        {
            return;
        }
        FireRound();
        rechambered = false;
        rechamberingProgress = rechamberingRate;
        if (loopaudio)
            audioSource.Play();
    }

    void FireRound()
    {
        if (currAmmo <= 0)
            return;
        Rigidbody proj = Instantiate(projectile, Spawn.transform.position, Spawn.transform.rotation, g_GameManager.gm.LiveFire);
        // Slows or speeds the projectile. Trucks and turrets set velomod to 0.5 to halve it.
        proj.GetComponent<RaycastProjectile>().projspeed *= velomod;
        var am = proj.GetComponent<d_antiMateriel>();
        am.damagedealer = myDamageDealer;

        //muzzle flash
        if (usemuzzleflash)
        {
            FlashMuzzle();
        }
        //cannon shell
        if (Shell)
        {
            Rigidbody shell = Instantiate(Shell, ejectPort.transform.position, ejectPort.transform.rotation, g_GameManager.gm.casingCollector);
            Vector3 velocity = ejectPort.up;
            // Adds random spread to the eject direction before scaling. With the defaults
            // (variance 0.5, force 5), the z velocity varies by up to ±2.5.
            velocity.z += UnityEngine.Random.Range(-ejectvarianc,ejectvarianc);
            shell.velocity = velocity * ejectForce;
            Destroy(shell.gameObject, shelldura);
        }
        //push the audio
        if (!loopaudio)
            audioSource.Play();

        //recoil
        if (recoiler)
        {
            Recoil();
        }

        currAmmo--;
        if (currAmmo <= 0)
        {
            // An emptied magazine starts a reload automatically if spares remain.
            ReloadAction();
        }
        if (selected)
        {
            SetWepStateTextAndCallDamageDealer();
        }
    }

    void Recoil()
    {
        // Each shot pitches the recoiler up by kickUpside and yaws it by a random amount within
        // ±kickSideways. The kicks add up from shot to shot.
        recoiler.localRotation = Quaternion.Euler(recoiler.localRotation.eulerAngles - new Vector3(kickUpside, UnityEngine.Random.Range(-kickSideways, kickSideways), 0));
    }

    public override void wepSetActive(bool active)
    {
        base.wepSetActive(active);
        SetWepStateTextAndCallDamageDealer();
    }

    internal void AddBoon(int i)
    {
        // Grants extra spare magazines.
        internalmagcount += i;
        SetWepStateTextAndCallDamageDealer();
    }
}
