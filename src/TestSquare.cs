using UnityEngine;

/// <summary>
/// Prints the frame count every frame; its other fields are set but never read here.
/// </summary>
public class TestSquare : MonoBehaviour
{
    int myX;
    int myY;
    GridBase myGrid;

    // Start is called before the first frame update
    void Start()
    {
        myX = 0;
        myY = 1;
        myGrid = FindObjectOfType<GridBase>();
    }

    // Update is called once per frame
    void Update()
    {
        print(Time.frameCount);
    }
}
