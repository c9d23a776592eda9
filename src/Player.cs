/*
 * Handles one player's input on its turn. A direction key either steps the piece and then hits any
 * player in the next cell along that direction, or, when quake mode is armed, launches a wave from
 * the piece's cell. Either way the turn then ends and TurnMaster is told. The class also tracks
 * hit points and the quake cooldown that the UI displays. Input is ignored until SetStartPos has
 * placed the piece.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    //Internal Variables
    bool myTurn;
    private TurnMaster myTM;
    private GridBase myGrid;
    private int hp;
    private int attack;
    private bool started;

    //Quake info
    private int qCooldown;
    private int qMax;
    private int qDmg;
    private Wave wBase;
    /// <summary>
    /// The Quake button sets this to 1 only when the cooldown is 0, and firing a wave sets it back
    /// to 0.
    /// </summary>
    private int mode;      // 0 is move mode, 1 is quake mode

    // Start is called before the first frame update
    void Start()
    {
        myGrid = FindObjectOfType<GridBase>();
        myTM = FindObjectOfType<TurnMaster>();
        myTurn = false;
        started = false;
        hp = 10;
        attack = 3;
        mode = 0;
        qCooldown = 0;
        qMax = 5;
        qDmg = 2;
        wBase = FindObjectOfType<Wave>();
    }

    // Update is called once per frame
    void Update()
    {
        if (started)
        {
            if (myTurn)
            {
                if (Input.GetButtonDown("Left") || Input.GetButtonDown("Right") || Input.GetButtonDown("Up") || Input.GetButtonDown("Down"))
                {
                    //Query the situation
                    Vector2 v = myGrid.getCpos(this);
                    int dx = 0; int dy = 0;
                    print("Success");
                    if (Input.GetButtonDown("Left"))
                    {
                        dx = -1;
                    }
                    else if (Input.GetButtonDown("Right"))
                    {
                        dx = 1;
                    }
                    else if (Input.GetButtonDown("Up"))
                    {
                        dy = 1;
                    }
                    else if (Input.GetButtonDown("Down"))
                    {
                        dy = -1;
                    }
                    int x = (int)v.x + dx; int y = (int)v.y + dy;

                    if (mode == 0)
                    {
                        //If the player is moving:
                        //Do so if it's possible
                        if (myGrid.canMoveC(v, dx, dy))
                        {
                            myGrid.moveChar(this, dx, dy);
                        }

                        //Then, recalculate where the characters are and see if we should bump these guys
                        v = myGrid.getCpos(this);
                        x = (int)v.x + dx; y = (int)v.y + dy;
                        if (myGrid.getCLayer(x, y) != null)
                        {
                            print("victim found at" + x + "," + y);
                            Player victim = myGrid.getCLayer(x, y);
                            victim.takedamage(attack);

                        }
                    }
                    else if(mode == 1)
                    {
                        if(qCooldown <= 0)
                        {
                            print("creating new wave");
                            Wave w = Instantiate(wBase);
                            // Class 3 sends the wave forward with both side branches. Setting
                            // moved to false lets it advance during this turn's endTurn, because
                            // updatePWaves runs for the current player before TurnMaster swaps
                            // turns.
                            w.init(this, 3, dx, dy, qDmg, myGrid, (int)v.x, (int)v.y,false);
                            mode = 0;
                            qCooldown = qMax;
                        }
                    }
                    
                    //Finish turn
                    endTurn();
                }
                else if(Input.GetButtonDown("Quake"))
                {
                    if(qCooldown == 0 && mode != 1)
                    {
                        mode = 1;
                    }
                    else
                    {
                        mode = 0;
                    }
                }
            }
        }
    }

    //Do once at the start to setup this guy
    public void SetStartPos(int x, int y)
    {
        if (!started)
        {
            started = true;
            myGrid.addChar(this, x, y);
        }
    }

    public void takedamage(int dmg)
    {
        // Only a drop below zero loses the game: from 10 hp, three 3-point hits leave 1 and the
        // fourth gives -2.
        hp -= dmg;
        if (hp < 0) {
            myTM.playerLoses(this);
        }
    }
    public void setMyTurn()
    {
        myTurn = true;
    }
    private void endTurn()
    {
        myTurn = false;
        // The cooldown falls once per own turn. Firing sets it to 5, the end of that same turn
        // makes it 4, and after four more own turns it reads 0 and quake can be armed again.
        if (qCooldown > 0)
        {
            qCooldown--;
        }
        myTM.turnend();
        print(this.name + " ended turn");
    }

    public string getQCool()
    {
        string appmode = ""; 
        if (mode == 1)
        {
            appmode = " <--";
        }
        if (qCooldown == 0)
            return "Ready" + appmode;
        else
            return ""+qCooldown;
    }
    public int getHP()
    {
        return hp;
    }

    public void endGame()
    {
        started = false;
    }
}
