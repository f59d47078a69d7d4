/*
 * Cycles the crosshair sprite on each right mouse press and can tint its Image. V_Text reads
 * curCrossHair to label the current crosshair.
 */
using UnityEngine;
using UnityEngine.UI;

public class V_SMC_Handler : MonoBehaviour
{
	[HideInInspector]
	public int curCrossHair;

	public Sprite[] crossHairs;

	public V_SMC_Handler()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Mouse1))
		{
			// The index wraps after the last sprite: with three sprites it goes 0, 1, 2, 0.
			if (this.curCrossHair >= this.crossHairs.Length - 1)
			{
				this.curCrossHair = 0;
			}
			else
			{
				this.curCrossHair++;
			}
		}
		base.GetComponent<Image>().sprite = this.crossHairs[this.curCrossHair];
	}

	public void ChangeColor(Color color)
	{
		base.GetComponent<Image>().color = color;
	}
}
