/*
 * Opens the resource-update screen through UIManager as soon as this component starts in the
 * scene.
 */
using UnityEngine;

public class SceneBuilderUpdate : MonoBehaviour
{
    void Start()
    {
        UIManager.Instance.Show<UpdateResUI>();
    }
    
}
