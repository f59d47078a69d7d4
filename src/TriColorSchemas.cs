/*
 * Holds the four materials of one paint scheme: base, trim, joint and armor.
 */
using UnityEngine;

public class TriColorSchemas : MonoBehaviour
{
	public Material basecolor;

	public Material trimcolor;

	public Material jointcolor;

	public Material armorcolor;

	public TriColorSchemas()
	{
	}
}
