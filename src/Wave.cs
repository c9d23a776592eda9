/*
 * A wave piece on the board that belongs to one player and moves by a fixed step each time its
 * owner's turn ends. When it meets another player, it damages that player and removes itself. At
 * each advance, a wave of class 1, 2 or 3 first clones itself into the cells beside it,
 * perpendicular to its step, so the front widens. After that it becomes class 0 and only travels.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
    private Player myPlayer;
    private int waveClass;  // 0=disorg  1=right  2=left  3=foward
    private bool moved;
    private int myDx;
    private int myDy;
    private int waveDmg;   //how much damage it deals
    private GridBase myGrid;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init(Player p, int cl, int dx, int dy, int dmg, GridBase g, int x, int y, bool m)
    {
        print("got set in init");
        myPlayer = p;
        myDx = dx; myDy = dy;
        waveClass = cl;
        waveDmg = dmg;
        myGrid = g;
        // Off-board positions destroy the new object instead of registering it, which is how side
        // waves past the edge vanish.
        if (x >= 0 && y >= 0 && x < GridBase.GRIDX && y < GridBase.GRIDY)
        {
            g.addWave(this, x, y);
        }
        else
        {
            Destroy(this.gameObject);
        }
        moved = m;
    }

    public void Collide(Player p)
    {
        // The owner's own wave passes over it without effect.
        if (p.GetInstanceID() != myPlayer.GetInstanceID())
        {
            p.takedamage(waveDmg);
            Vector2 v = myGrid.getWpos(this);
            int x = (int)v.x; int y = (int)v.y;
            myGrid.removeWave(x, y);
        }
    }

    public Player getPlayer()
    {
        return myPlayer;
    }

    public bool getMoved()
    {
        return moved;
    }

    //continues the shockwave, letting the next ones expand
    public void updateWave()
    {
        if (!moved)
        {
            Vector2 v = myGrid.getWpos(this);

            //create a right wave if there's room
            if (waveClass == 1 || waveClass == 3)
            {
                // This picks the side cell for class 1. With step (1, 0) from (5, 5), the class 1
                // clone goes to (5, 6) and the class 2 clone to (5, 4), while the wave itself
                // moves to (6, 5).
                int x = (int)v.x; int y = (int)v.y;
                if (myDx == 1)
                {
                    y++;
                }
                if (myDx == -1)
                {
                    y--;
                }
                if (myDy == 1)
                {
                    x--;
                }
                if (myDy == -1)
                {
                    x++;
                }
                Wave w = Instantiate(this);
                w.init(myPlayer, 1, myDx, myDy, waveDmg, myGrid, x, y, true);
            }

            //create a left wave if there's room
            if (waveClass == 2 || waveClass == 3)
            {
                int x = (int)v.x; int y = (int)v.y;
                if (myDx == 1)
                {
                    y--;
                }
                if (myDx == -1)
                {
                    y++;
                }
                if (myDy == 1)
                {
                    x++;
                }
                if (myDy == -1)
                {
                    x--;
                }
                Wave w = Instantiate(this);
                w.init(myPlayer, 2, myDx, myDy, waveDmg, myGrid, x, y, true);
            }
            // The class is cleared before moving, so only the first advance branches both ways.
            // The clones carry class 1 or 2 and keep branching to their one side.
            waveClass = 0;
            myGrid.moveWave(this, myDx, myDy);
            moved = true;
        }
    }

    public void resetMoved()
    {
        moved = false;
    }
}
//END CLASS
