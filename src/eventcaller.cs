/*
 * Forwards parameterless public calls to the linked blade weapon, turning each into attach,
 * detach, the readying and readied notices, or one of three heat states. wb must be assigned
 * first.
 */
using UnityEngine;

public class EventCaller : MonoBehaviour
{
	public d_wep_Blade wb;

	public EventCaller()
	{
	}

	public void AttachBlade()
	{
		this.wb.AttachBlade(true);
	}

	public void DettachBlade()
	{
		this.wb.AttachBlade(false);
	}

	public void BladeReadied()
	{
		this.wb.BladeReadied();
	}

	public void BladeReadying()
	{
		this.wb.BladeReadying();
	}

	public void BladeCold()
	{
		this.wb.SetBladeState(d_wep_Blade.BladeState.cold);
	}

	public void BladeWarm()
	{
		this.wb.SetBladeState(d_wep_Blade.BladeState.warm);
	}

	public void BladeHot()
	{
		this.wb.SetBladeState(d_wep_Blade.BladeState.hot);
	}
}
