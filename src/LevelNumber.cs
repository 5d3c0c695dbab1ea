/*
 * Shows GameDataManagement.currentLevel plus one in this object's text mesh.
 */
using UnityEngine;

public class LevelNumber : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<tk2dTextMesh>().text = (GameDataManagement.currentLevel + 1).ToString();
    }

    void Update()
    {
    
    }

}
