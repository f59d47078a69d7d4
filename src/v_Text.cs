/*
 * Every frame, shows the name of the crosshair sprite currently chosen by the V_SMC_Handler on the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class V_Text : MonoBehaviour
{
	public Text crosshairNameText;

	private V_SMC_Handler handler;

	public V_Text()
	{
	}

	private void Start()
	{
		this.handler = base.GetComponent<V_SMC_Handler>();
	}

	private void Update()
	{
		this.crosshairNameText.text = this.handler.crossHairs[this.handler.curCrossHair].name;
	}
}
