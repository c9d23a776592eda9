using UnityEngine;

/// <summary>
/// Marker component: GridBase blocks any cell holding one against players and waves.
/// </summary>
public class Hazard : MonoBehaviour
{
    private int i;

    // Start is called before the first frame update
    void Start()
    {
        i = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
