/*
 * Network message id and a message carrying a controller id and a prefab index.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MsgTypes {

	public const short PlayerPrefab = 48;
	
	public class PlayerPrefabMsg : MessageBase {
	public short controllerID;
	public short prefabIndex;
	public override void Serialize(NetworkWriter writer)
	{
		// Both shorts travel as packed unsigned ints, so Deserialize must read them back in this
		// same order.
		writer.WritePackedUInt32((uint)controllerID);
		writer.WritePackedUInt32((uint)prefabIndex);
	}
	public override void Deserialize(NetworkReader reader)
	{
		controllerID = (short)reader.ReadPackedUInt32();
		prefabIndex = (short)reader.ReadPackedUInt32();
	}


	}

}
