using UnityEngine;

/// <summary>
/// Finds the players by the object names "Player1" and "Player2"; any other name is never assigned.
/// </summary>
public class TurnMaster : MonoBehaviour
{
    private Player p1;
    private Player p2;
    private int strtx1, strty1, strty2, strtx2;
    private int turn; //1 is p1, 2 is p2;
    private bool swapped;
    private UI myUI;

    private GridBase myGrid;

    // Start is called before the first frame update
    void Start()
    {
        myGrid = FindObjectOfType<GridBase>();
        Player[] pArr = FindObjectsOfType<Player>();
        for(int i = 0; i < pArr.Length; i++)
        {
            if(pArr[i].name.Equals("Player1"))
            {p1 = pArr[i]; print("p1 acquired");}
            else if(pArr[i].name.Equals("Player2"))
            {p2 = pArr[i]; print("p2 acquired");}
        }
        swapped = false;
        turn = 1;
        // Player 1 starts bottom-left at (0, 0), player 2 top-right at (GRIDX-1, GRIDY-1).
        strtx1 = 0; strty1 = 0; strtx2 = GridBase.GRIDX - 1; strty2 = GridBase.GRIDY - 1;
        myUI = FindObjectOfType<UI>();
    }

    // Update is called once per frame
    void Update()
    {
        //starting conditions
        if (Time.frameCount == 1)
        {
            p1.SetStartPos(strtx1, strty1);
            p1.setMyTurn();
            p2.SetStartPos(strtx2, strty2);
        }

        // The turn hand-off is deferred to this Update rather than done inside turnend, which runs
        // during the ending player's Update.
        if(swapped)
        {

            if(turn == 1)
            {
                print("1 recorded as ending starting turn 2");
                turn = 2;
                p2.setMyTurn();
            }
            else
            {
                print("2 recorded as ending starting turn 1");
                turn = 1;
                p1.setMyTurn();
            }
            swapped = false;
        }
    }

    //ends the current turn and advances the current player's waves
    public void turnend()
    {
        swapped = true;
        if(turn == 1)
        {
            // Only the player whose turn just ended gets their waves advanced.
            myGrid.updatePWaves(p1);
        }
        else
        {
            myGrid.updatePWaves(p2);
        }
    }

    //return true if player1's turn
    public bool p1Turn()
    {
        return (turn == 1);
    }

    //ends the game and declares the other player the winner
    public void playerLoses(Player p)
    {
        p1.endGame();
        p2.endGame();

        if (p.GetInstanceID() == p1.GetInstanceID())
        {
            myUI.pWins(2);
        }
        else
        {
            myUI.pWins(1);
        }
    }
}
