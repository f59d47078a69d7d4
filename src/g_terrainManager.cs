/*
 * Cycles the active terrain object and the scene skybox with Tab+T and Tab+S, wrapping at the end
 * of each array and showing the new object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class g_terrainManager : MonoBehaviour {
    int setterrain;
    public GameObject[] terrains;
    public Text terrainText;
    int setskybox;
    public Material[] skyboxes;
    public Text skyboxText;
    void Update()
    {
        if (Input.GetKey(KeyCode.Tab))
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                ChangeTerrain();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                ChangeSkybox();
            }
        }
    }
    /// <summary>
    /// The index starts at 0, so terrains[0] is treated as the one already showing; with three
    /// terrains, presses go 1, 2, 0.
    /// </summary>
    void ChangeTerrain()
    {
        terrains[setterrain].SetActive(false);
        setterrain++;
        if (setterrain > terrains.Length - 1)
        {
            setterrain = 0;
        }
        terrains[setterrain].SetActive(true);
        terrainText.text = terrains[setterrain].name;
    }
    void ChangeSkybox()
    {
        // The index advances before use, so the first press shows skyboxes[1].
        setskybox++;
        if(setskybox> skyboxes.Length-1)
        {
            setskybox = 0;
        }
        RenderSettings.skybox = skyboxes[setskybox];
        skyboxText.text = skyboxes[setskybox].name;
    }

}
