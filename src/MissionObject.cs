/*
 * Registers this object with the game rules as a destroy or protect objective. It reports to the
 * rules whenever it is disabled, including on destruction, whichever list it joined.
 */
using UnityEngine;

public class MissionObject : MonoBehaviour
{
	public MissionObject.MissionObjectType missionobjectType;

	public MissionObject()
	{
	}

	private void Start()
	{
	}

	public void InitAsDestruct()
	{
		this.missionobjectType = MissionObject.MissionObjectType.destroy;
		g_GameManager.gm.rules.destructObjects.Add(this);
	}

	public void InitAsProtect()
	{
		this.missionobjectType = MissionObject.MissionObjectType.protect;
		g_GameManager.gm.rules.protectObjects.Add(this);
	}

	public void OnDisable()
	{
		g_GameManager.gm.rules.OnMissionObjectDestruct(this);
	}

	public enum MissionObjectType
	{
		destroy,
		protect
	}
}
