/*
 * Repaints a mech by material slot. GetMeshRenderers, run from the context menu, sorts the
 * renderers under meshRoot into four lists by which base-scheme material each one shares, and it
 * gathers the alternate schemes. ApplyScheme gives each list the matching material of
 * altschemes[currcolor]. SwitchScheme steps currcolor with wraparound and then applies it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorSchemes : MonoBehaviour
{
	public TriColorSchemas basescheme;

	public TriColorSchemas[] altschemes;

	public int currcolor;

	public Transform meshRoot;

	public MeshRenderer[] meshrenderers;

	public List<MeshRenderer> basecolor = new List<MeshRenderer>();

	public List<MeshRenderer> trimcolor = new List<MeshRenderer>();

	public List<MeshRenderer> jointcolor = new List<MeshRenderer>();

	public List<MeshRenderer> armorcolor = new List<MeshRenderer>();

	public ColorSchemes()
	{
	}

	private void Awake()
	{
	}

	[ContextMenu("ApplyScheme")]
	private void ApplyScheme()
	{
		foreach (MeshRenderer meshRenderer in this.basecolor)
		{
			// Assigning material replaces the renderer's material outright. After that, a later
			// GetMeshRenderers sorts only the renderers that still carry a base-scheme material.
			meshRenderer.material = this.altschemes[this.currcolor].basecolor;
		}
		foreach (MeshRenderer meshRenderer in this.trimcolor)
		{
			meshRenderer.material = this.altschemes[this.currcolor].trimcolor;
		}
		foreach (MeshRenderer meshRenderer in this.jointcolor)
		{
			meshRenderer.material = this.altschemes[this.currcolor].jointcolor;
		}
		foreach (MeshRenderer meshRenderer in this.armorcolor)
		{
			meshRenderer.material = this.altschemes[this.currcolor].armorcolor;
		}
	}

	[ContextMenu("GetMeshRenders")]
	private void GetMeshRenderers()
	{
		this.basecolor.Clear();
		this.trimcolor.Clear();
		this.jointcolor.Clear();
		this.armorcolor.Clear();
		// Inactive children are included. A renderer whose material matches none of the four base
		// materials joins no list. The checks run in the order base, trim, joint, armor, so the
		// first match wins.
		this.meshrenderers = this.meshRoot.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < this.meshrenderers.Length; i++)
		{
			if (this.meshrenderers[i].sharedMaterial == this.basescheme.basecolor)
			{
				this.basecolor.Add(this.meshrenderers[i]);
			}
			else if (this.meshrenderers[i].sharedMaterial == this.basescheme.trimcolor)
			{
				this.trimcolor.Add(this.meshrenderers[i]);
			}
			else if (this.meshrenderers[i].sharedMaterial == this.basescheme.jointcolor)
			{
				this.jointcolor.Add(this.meshrenderers[i]);
			}
			else if (this.meshrenderers[i].sharedMaterial == this.basescheme.armorcolor)
			{
				this.armorcolor.Add(this.meshrenderers[i]);
			}
		}
		// The search starts at this object, so a TriColorSchemas on this object itself is
		// included.
		this.altschemes = base.GetComponentsInChildren<TriColorSchemas>();
	}

	public void SwitchScheme(bool up)
	{
		// Example with three schemes: stepping down from 0 gives 2, and stepping up from 2 gives
		// 0.
		if (!up)
		{
			this.currcolor--;
			if (this.currcolor < 0)
			{
				this.currcolor = this.altschemes.Length - 1;
			}
		}
		else
		{
			this.currcolor++;
			if (this.currcolor > this.altschemes.Length - 1)
			{
				this.currcolor = 0;
			}
		}
		this.ApplyScheme();
	}
}
