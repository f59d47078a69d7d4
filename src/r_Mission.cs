/*
 * Runs a co-op mission. Setup puts every player in one faction, switches to a single screen and
 * shows the objective for textTimer seconds, counted down in FixedUpdate. Each destroyed mission
 * object is dropped from both lists; losing every protected object means failure and destroying
 * every target means success, and either shows the status text and the after-mission options.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class r_Mission : GameRules {
    public float currtime;
    public string missionObjective = "Do the Thing!";
    public Text gamestatusText;
    public float textTimer = 3;
    public bool usedestruct = true;
    public bool useprotect;
    public GameObject aftermissionoptionsObject;
    private void OnEnable()
    {
    }
    public override void Setup()
    {
        for (int i = 0; i < gm.playerControllers.Length; i++)
        {
            gm.playerControllers[i].faction = "Anf Squad";
        }
        gm.SwitchLPC(1);
        gamestatusText.text = missionObjective;
        gamestatusText.gameObject.SetActive(true);
        currtime = textTimer;
    }
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step, and FixedUpdate doesn't run while
	/// timeScale is 0, so the banner stays up while paused.
	/// </summary>
	void FixedUpdate () {
        if (currtime>0)
        {
            currtime -= Time.deltaTime;
            if(currtime<= 0)
            {
                gamestatusText.gameObject.SetActive(false);
            }
        }
	}
    /// <summary>
    /// Failure is checked first, so if one destruction leaves both lists empty the mission fails.
    /// With usedestruct and two targets, the first destruction leaves one target and changes
    /// nothing, and the second shows Mission Complete. An object in neither list still runs the
    /// checks.
    /// </summary>
    public override void OnMissionObjectDestruct(MissionObject mo)
    {
        if (protectObjects.Contains(mo))
            protectObjects.Remove(mo);
        if (destructObjects.Contains(mo))
            destructObjects.Remove(mo);
        if (gamestatusText == null || aftermissionoptionsObject == null)
        {
            Debug.Log("no gamestatustext or aftermissionoptions text");
        }
        else if (useprotect && protectObjects.Count <= 0)
        {
            gamestatusText.text = "Mission Failed";
            gamestatusText.gameObject.SetActive(true);
            aftermissionoptionsObject.SetActive(true);
        }
        else if (usedestruct && destructObjects.Count <= 0)
        {
            gamestatusText.text = "Mission Complete";
            gamestatusText.gameObject.SetActive(true);
            aftermissionoptionsObject.SetActive(true);
        }
    }

}
