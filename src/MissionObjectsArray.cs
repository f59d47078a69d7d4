/*
 * At start, finds the first d_Materiel, including inactive ones, under each listed object and adds
 * a MissionObject to its GameObject, set up as a target to destroy or to protect.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionObjectsArray : MonoBehaviour {
    public GameObject[] destructObjects;
    public GameObject[] protectObjects;

    void Start()
    {
        for (int i = 0; i < destructObjects.Length; i++)
        {
            destructObjects[i].GetComponentInChildren<d_Materiel>(true).gameObject.AddComponent<MissionObject>().InitAsDestruct();
        }
        for (int i = 0; i < protectObjects.Length; i++)
        {
            protectObjects[i].GetComponentInChildren<d_Materiel>(true).gameObject.AddComponent<MissionObject>().InitAsProtect();
        }
    }
}
