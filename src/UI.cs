/*
 * Rebuilds a single Text each frame with a turn marker, HP and quake status for Player1 above and
 * Player2 below, followed by the winner line. The players are found by the GameObject names
 * "Player1" and "Player2".
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    private Text text;
    private string p1t;
    private string p2t;
    private TurnMaster myT;
    private Player p1;
    private Player p2;
    /// <summary>
    /// Stays empty until pWins sets it, after which it is appended to the bottom of the text every
    /// frame.
    /// </summary>
    private string wintxt;

    // Start is called before the first frame update
    void Start()
    {
        text = (Text)GetComponent(typeof(Text));
        if (text)
        {
            print("I somehow did it");

        }
        myT = FindObjectOfType<TurnMaster>();
        Player[] pArr = FindObjectsOfType<Player>();
        for (int i = 0; i < pArr.Length; i++)
        {
            if (pArr[i].name.Equals("Player1"))
            { p1 = pArr[i]; print("p1 acquired"); }
            else if (pArr[i].name.Equals("Player2"))
            { p2 = pArr[i]; print("p2 acquired"); }
        }
        wintxt = "";
    }

    // Update is called once per frame
    void Update()
    {
        if (myT.p1Turn())
        {
            p1t = "Player 1 Turn\n";
            p2t = "\n";
        }
        else
        {
            p1t = "\n";
            p2t = "Player 2 Turn\n";
        }

        text.text = p1t + "\nHP: " + p1.getHP() + "\n\nQuake - " + p1.getQCool() + "\n\n\n\n\n\n"+ p2t + "\nHP: " + p2.getHP() + "\n\nQuake - " + p2.getQCool() + "\n\n" + wintxt;
    }

    public void pWins(int p)
    {
        wintxt = "Player " + p + " wins!";
    }
}
