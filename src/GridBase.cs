/*
 * Keeps a 20-by-10 board as three parallel arrays of players, waves and hazards, and each frame
 * snaps every occupant's transform to its cell, with players at z 1, waves at z 2 and hazards at z
 * 3. Other scripts place objects with the add methods and then move them by relative steps. The
 * move and lookup methods find an object by scanning for its instance ID, so each object is
 * expected in at most one cell of its layer. Moves that bring a player and a foreign wave together
 * call Wave.Collide, and updatePWaves drives one owner's waves forward at the end of each turn.
 */
using UnityEngine;

public class GridBase : MonoBehaviour
{
    public static int GRIDX = 20;
    public static int GRIDY = 10;

    private Player[,] CharLayer;
    private Wave[,] WaveLayer;
    private Hazard[,] HazardLayer;

    private float squareSizeX;
    private float squareSizeY;

    private Hazard href;

    // Start is called before the first frame update
    void Start()
    {
        CharLayer = new Player[GRIDX, GRIDY];
        WaveLayer = new Wave[GRIDX, GRIDY];
        HazardLayer = new Hazard[GRIDX, GRIDY];

        // A width of 25 units split over 20 columns is 1.25, and times 0.8 that gives 1.0 unit per
        // column, so the board spans x from -12.5 to 7.5.
        squareSizeX = 25.0f / GRIDX;
        squareSizeX *= 0.8f;
        // This uses integer division: 10 / 10 is 1, so each row is 1 unit tall and the rows span y
        // from -5 to 5.
        squareSizeY = 10 / GRIDY;

        Hazard hr = FindObjectOfType<Hazard>();
        print(hr == null);
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < GRIDX; i++)
        {
            for(int j = 0; j < GRIDY; j++)
            {
                if(CharLayer[i,j])
                {
                    // This is the centre of the cell: column 0 lands at -12.5 + 0 + 0.5 = -12 and
                    // column 19 at -12.5 + 19 + 0.5 = 7.
                    float posX = -12.5f + (i * squareSizeX) + (squareSizeX / 2);
                    float posY = -5 + (j * squareSizeY) + (squareSizeY / 2);
                    CharLayer[i, j].transform.position = new Vector3(posX, posY, 1f);
                    CharLayer[i, j].transform.localScale = new Vector3(squareSizeX, squareSizeY , 1f);
                }

                if(WaveLayer[i,j])
                {
                    float posX = -12.5f + (i * squareSizeX) + (squareSizeX / 2);
                    float posY = -5 + (j * squareSizeY) + (squareSizeY / 2);
                    WaveLayer[i, j].transform.position = new Vector3(posX, posY, 2f);
                    WaveLayer[i, j].transform.localScale = new Vector3(squareSizeX, squareSizeY, 1f);
                }

                if(HazardLayer[i, j])
                {
                    float posX = -12.5f + (i * squareSizeX) + (squareSizeX / 2);
                    float posY = -5 + (j * squareSizeY) + (squareSizeY / 2);
                    HazardLayer[i, j].transform.position = new Vector3(posX, posY, 3f);
                    HazardLayer[i, j].transform.localScale = new Vector3(squareSizeX, squareSizeY, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Out-of-range coordinates are ignored silently, and an object already in the cell is
    /// overwritten rather than moved.
    /// </summary>
    public void addChar(Player s, int x, int y)
    {
        print("addChar called");
        if (x >= 0 && y >= 0 && x < GRIDX && y < GRIDY)
        {
            CharLayer[x, y] = s;
        }
    }

    public void addWave(Wave s, int x, int y)
    {
        print("attempted to add wave at" + x + "," + y);
        if (x >= 0 && y >= 0 && x < GRIDX && y < GRIDY)
        {
            WaveLayer[x, y] = s;
        }
    }

    public void addHazard(Hazard s, int x, int y)
    {
        if (x >= 0 && y >= 0 && x < GRIDX && y < GRIDY)
        {
            HazardLayer[x, y] = s;
        }
    }

    /// <summary>
    /// Moves the player by (dx, dy) only if the target is on the board and holds no player and no
    /// hazard; otherwise nothing changes. Stepping onto a wave makes that wave collide with the
    /// mover.
    /// </summary>
    public void moveChar(Player s, int dx, int dy)
    {
        int id = s.GetInstanceID();
        for(int i = 0; i < GRIDX; i++)
        {
            for(int j = 0; j < GRIDY; j++)
            {
                if(CharLayer[i,j] && CharLayer[i,j].GetInstanceID() == id)
                {
                    if (i + dx >= 0 && j + dy >= 0 && i + dx < GRIDX && j + dy < GRIDY && CharLayer[i + dx, j + dy] == null && HazardLayer[i + dx, j + dy] == null)
                    {
                        CharLayer[i + dx, j + dy] = s;
                        CharLayer[i, j] = null;
                        if (WaveLayer[i + dx, j + dy] != null)
                        {
                            WaveLayer[i + dx, j + dy].Collide(CharLayer[i + dx, j + dy]);
                        }
                        // Returning right after the move stops the scan from meeting the player
                        // again in its new cell. For example, with dx 1 the scan would reach the
                        // new column later and move the player a second time.
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shifts the wave by (dx, dy). A wave that would leave the board is destroyed, and one that
    /// runs into another wave destroys both. A hazard in an on-board target that holds no wave
    /// leaves the wave where it is.
    /// </summary>
    public void moveWave(Wave s, int dx, int dy)
    {
        int id = s.GetInstanceID();
        for (int i = 0; i < GRIDX; i++)
        {
            for (int j = 0; j < GRIDY; j++)
            {
                if (WaveLayer[i, j] && WaveLayer[i, j].GetInstanceID() == id)
                {
                    if (i + dx >= 0 && j + dy >= 0 && i + dx < GRIDX && j + dy < GRIDY && WaveLayer[i + dx, j + dy] == null && HazardLayer[i + dx, j + dy] == null)
                    {
                        WaveLayer[i + dx, j + dy] = s;
                        WaveLayer[i, j] = null;
                        // The wave is placed before Collide so that Collide's getWpos lookup finds
                        // it in the new cell when it removes itself.
                        if(CharLayer[i+dx,j+dy] != null)
                        {
                            WaveLayer[i + dx, j + dy].Collide(CharLayer[i + dx, j + dy]);
                        }
                        return;
                    }
                    else if(i+dx < 0 || j+dy < 0 || i + dx >= GRIDX || j + dy >= GRIDY)
                    {
                        //destroy wave if out of bounds
                        removeWave(i, j);
                    }
                    else if(WaveLayer[i + dx, j + dy] != null)
                    {
                        removeWave(i, j);
                        removeWave(i + dx, j + dy);
                    }
                }
            }
        }
    }

    //finds Player s's position and returns it, -1 if not found
    public Vector2 getCpos(Player s)
    {
        int id = s.GetInstanceID();
        for (int i = 0; i < GRIDX; i++)
        {
            for (int j = 0; j < GRIDY; j++)
            {
                if (CharLayer[i, j] && CharLayer[i, j].GetInstanceID() == id)
                {
                    return new Vector2(i, j);
                }
            }
        }
        return new Vector2(-1f, -1f);
    }

    /// <summary>
    /// Uses the same scan as getCpos, but over the wave layer; (-1, -1) means the wave is not on
    /// the board.
    /// </summary>
    public Vector2 getWpos(Wave s)
    {
        int id = s.GetInstanceID();
        for (int i = 0; i < GRIDX; i++)
        {
            for (int j = 0; j < GRIDY; j++)
            {
                if (WaveLayer[i, j] && WaveLayer[i, j].GetInstanceID() == id)
                {
                    return new Vector2(i, j);
                }
            }
        }
        return new Vector2(-1f, -1f);
    }

    //gets the character cell
    public Player getCLayer(int x, int y)
    {
        if (x >= 0 && y >= 0 && x < GRIDX && y < GRIDY)
            return CharLayer[x, y];
        else
            return null;
    }

    //returns true if a player can move (no player or hazard in the way, and in bounds)
    public bool canMoveC(Vector2 v, int dx, int dy)
    {
        // The position arrives as floats from getCpos and is truncated to ints before the step is
        // added.
        int npx = (int)v.x + dx; int npy = (int)v.y + dy;
        if (npx >= 0 && npy >= 0 && npx < GRIDX && npy < GRIDY)
        {
            if (CharLayer[npx, npy] == null && HazardLayer[npx, npy] == null)
                return true;
        }
        return false;
    }

    //removes a wave from WaveLayer at the specified position
    public void removeWave(int i, int j)
    {
        // Expects a wave in the cell. Destroy takes effect at the end of the frame, but the cell
        // is cleared at once, so later scans in this frame already see it empty.
        Destroy(WaveLayer[i,j].gameObject);
        WaveLayer[i, j] = null;
    }

    //advances the waves of Player s, then marks all waves as not moved
    public void updatePWaves(Player s)
    {
        int id = s.GetInstanceID();
        for (int i = 0; i < GRIDX; i++)
        {
            for (int j = 0; j < GRIDY; j++)
            {
                // Waves can move forward into cells the scan has not reached yet, so it is the
                // moved flag, not the scan order, that limits each wave to one advance per call.
                // Side waves spawned during this pass start with moved set to true and wait for
                // the next call.
                if(WaveLayer[i, j] != null && WaveLayer[i, j].getPlayer().GetInstanceID() == id)
                {
                    print(i+","+j);
                    print("id:" + WaveLayer[i, j].getPlayer().GetInstanceID());
                    WaveLayer[i, j].updateWave();
                }
            }
        }
        // The second pass clears the flag on every wave of either owner, so each one can advance
        // again when its owner's next turn ends.
        for (int i = 0; i < GRIDX; i++)
        {
            for (int j = 0; j < GRIDY; j++)
            {
                if (WaveLayer[i, j] != null)
                {
                    print("resetmove called" + i +j);
                    print(WaveLayer[i, j].getPlayer().GetInstanceID());
                    WaveLayer[i,j].resetMoved();
                }
            }
        }
    }
}
