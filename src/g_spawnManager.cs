/*
 * Hands out spawn transforms by drawing indices at random from a pool, without repeats, and
 * refills the pool once it runs dry. GetRandomSpawnSpot picks from the outskirts or center list,
 * and pressing C flips between them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class g_spawnManager : MonoBehaviour {
    public bool easyspawnin;
    public Text centerspawnText;
	public Transform[] spawnspots;
	public Transform[] easyspawnspots;
	public List<int> availableInts = new List<int>();

    public void Setup()
    {
        ShuffleInts();
        centerspawnText.text = easyspawnin ? "Spawn in Center": "Spawn in Outskirts";
    }

    void Update ()
    {
		if (Input.GetKeyDown(KeyCode.C))
		{
			ToggleEasySpawn();
		}
	}
    void ToggleEasySpawn()
    {
        easyspawnin = !easyspawnin;
        availableInts.Clear();
        centerspawnText.text = easyspawnin ? "Spawn in Center" : "Spawn in Outskirts";
    }

	Transform ReturnRandomSpawnSpot()
	{
		Transform t = spawnspots[RandomInt()];
		return t;
	}
	Transform ReturnEasySpawnSpot()
	{
		Transform t = easyspawnspots[RandomInt()]; 
		return t;
	}

	public Transform GetRandomSpawnSpot()
	{
		if (!easyspawnin)
			return ReturnRandomSpawnSpot();
		else
			return ReturnEasySpawnSpot();
	}
	/// <summary>
	/// Appends 0 to Length-1 of the list in use in order; the randomness comes from RandomInt, not
	/// from this list.
	/// </summary>
	void ShuffleInts()
	{
		for (int i = 0; i < (easyspawnin ? easyspawnspots : spawnspots).Length; i++)
		{
			availableInts.Add(i);
		}
	}
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so every remaining index can be drawn. With
	/// four spots, four calls return four different indices and the fifth refills the pool.
	/// </summary>
	int RandomInt()
	{
		if (availableInts.Count == 0)
			ShuffleInts();
		int i = availableInts[Random.Range(0, availableInts.Count)];
		availableInts.Remove(i);
		return i;
	}
}
