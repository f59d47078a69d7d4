/*
 * Sets each player's faction to its own ddName, so all four are opponents, and starts with two
 * active screens.
 */
using UnityEngine;

public class r_FreeForAll : GameRules {
    public override void Setup()
    {
        for (int i = 0; i < gm.playerControllers.Length; i++)
        {
            gm.playerControllers[i].faction = gm.playerControllers[i].ddName;
        }
        gm.SwitchLPC(2);
    }
    void Update () {
		
	}
}
