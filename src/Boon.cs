/*
 * Pickup data: one resource kind (armor, ammo or fuel) and an integer amount in val.
 */
using UnityEngine;

public class Boon : MonoBehaviour
{
	public Boon.BoonType oftype;

	public int val;

	public Boon()
	{
	}

	public enum BoonType
	{
		armor,
		ammo,
		fuel
	}
}
