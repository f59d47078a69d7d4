/*
 * Base ruleset with empty hooks. g_GameManager takes the first one among its children in Awake,
 * assigns gm and calls Setup once all four players exist; r_FreeForAll and r_Mission override
 * Setup, and r_Mission also overrides OnMissionObjectDestruct.
 */
using UnityEngine;
using System.Collections.Generic;
//Behavior of the mission, playerturrets and bases block off, attack waves appear, 
//is replaceable depending on what kind of game you're in 
//also if you delete this all the game will break because nothing can be done! Make a best effort replacement!
public class GameRules : MonoBehaviour {
    public g_GameManager gm;      
	public List<MissionObject> destructObjects = new List<MissionObject>();  
    public List<MissionObject> protectObjects = new List<MissionObject>();

    
    public virtual void Setup()
    {
        
    }
    public virtual void OnMissionObjectDestruct(MissionObject mo)
    {

    }
    
}
