using UnityEngine;

/// <summary>
/// A component whose Start and Update bodies are empty.
/// </summary>
public class DestroySelf : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
