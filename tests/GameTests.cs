/*
 * plays the example's scene through Program's own entry points: the constructor rebuilds it, play
 * feeds keys, and the helpers read back grid cells, the ui's text, transforms and the drawn
 * screen. The scene and frame count are static, so each test relies on BuildScene's Engine.Clear
 * to start fresh and on the assembly running one test at a time. Some tests skip the keys, cloning
 * waves and calling the grid's moves directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// each test plays the example's scene: keys in, then the grid's queries and the ui's text out
public class GameTests
{
    // player 1 walks along the bottom row and player 2 down its column and then left, until player 1
    // steps next to player 2
    private const string meet = "dsdsdsdsdsdsdsdsdsdadadadad";

    private readonly GridBase grid;
    private readonly Player p1;
    private readonly Player p2;

    /// <summary>
    /// xunit makes a new instance for each test, so every test starts after BuildScene's two frames
    /// with frame count 2.
    /// </summary>
    public GameTests()
    {
        Program.BuildScene();
        grid = Object.FindObjectOfType<GridBase>();
        // Single throws unless exactly one player has that gameobject name.
        p1 = Object.FindObjectsOfType<Player>().Single(p => p.name == "Player1");
        p2 = Object.FindObjectsOfType<Player>().Single(p => p.name == "Player2");
    }

    /// <summary>
    /// Program.Key ignores an unmapped character, and each mapped one costs two frames, so "qd"
    /// runs four.
    /// </summary>
    private static void play(string keys)
    {
        foreach (char key in keys)
        {
            Program.Key(key);
        }
    }

    /// <summary>
    /// BuildScene creates only one Text, so the first one found is the ui's.
    /// </summary>
    private static string ui => Object.FindObjectOfType<Text>().text;

    // the "Quake - " values, player 1's first
    private static string[] quake => ui.Split('\n').Where(l => l.StartsWith("Quake - ")).Select(l => l.Substring(8)).ToArray();

    private bool p1Turn => Object.FindObjectOfType<TurnMaster>().p1Turn();

    /// <summary>
    /// the grid hands back floats, and the int casts truncate them to cell indices.
    /// </summary>
    private (int, int) at(Player p)
    {
        Vector2 v = grid.getCpos(p);
        return ((int)v.x, (int)v.y);
    }

    private (int, int)[] waves()
    {
        // the x >= 0 filter leaves out the template at y 100, which Move…DestroysIt relies on when
        // it expects no waves. Tuples sort by x, then y, so expected arrays list (0,1) before
        // (1,0).
        return Object.FindObjectsOfType<Wave>().Select(w => grid.getWpos(w)).Where(v => v.x >= 0)
            .Select(v => ((int)v.x, (int)v.y)).OrderBy(c => c).ToArray();
    }

    // a wave of the owner's at a cell, cloned from the scene's template as the players do
    private Wave wave(Player owner, int x, int y, int dx, int dy)
    {
        // the template is created before any clone, so FindObjectOfType returns it. Instantiate
        // resets started, so the clone's Start runs in the next frame.
        Wave w = Object.Instantiate(Object.FindObjectOfType<Wave>());
        w.init(owner, 0, dx, dy, 2, grid, x, y, false);
        return w;
    }

    [Fact]
    public void MatchStartsInTheCornersWithPlayer1ToMove()
    {
        Assert.Equal((0, 0), at(p1));
        Assert.Equal((19, 9), at(p2));
        Assert.True(p1Turn);
        Assert.StartsWith("Player 1 Turn\n", ui);
        Assert.Equal(2, ui.Split('\n').Count(l => l == "HP: 10"));
        Assert.Equal(new[] { "Ready", "Ready" }, quake);
    }

    [Fact]
    public void MoveGoesOneCellAndPassesTheTurnAlsoWhenBlocked()
    {
        play("d");
        Assert.Equal((1, 0), at(p1));
        Assert.False(p1Turn);
        Assert.Contains("Player 2 Turn", ui);
        // player 2 is on the top row, so "w" leaves it in place but still hands the turn back.
        play("w");
        Assert.Equal((19, 9), at(p2));
        Assert.True(p1Turn);
    }

    [Fact]
    public void BumpHitsThePlayerInTheNextCell()
    {
        // player 1's fourteen d presses end at x 14, and player 2's nine s and four a presses take
        // it from (19,9) to (15,0).
        play(meet);
        Assert.Equal((14, 0), at(p1));
        Assert.Equal((15, 0), at(p2));
        Assert.Equal(7, p2.getHP());
        // moving into an adjacent player leaves the mover in place and hits
        play("a");
        Assert.Equal((15, 0), at(p2));
        Assert.Equal(7, p1.getHP());
    }

    [Fact]
    public void QuakeKeyEntersAndLeavesQuakeMode()
    {
        // quake mode does not pass the turn, so player 1 is still to move.
        play("q");
        Assert.Equal("Ready <--", quake[0]);
        Assert.True(p1Turn);
        play("q");
        Assert.Equal("Ready", quake[0]);
    }

    [Fact]
    public void LaunchSendsAWaveAndStartsTheCooldown()
    {
        play("qd");
        Assert.Equal((0, 0), at(p1));
        Assert.NotEmpty(waves());
        Assert.Equal("4", quake[0]);
        // while cooling down quake does nothing, and a direction moves
        play("sq");
        Assert.Equal("4", quake[0]);
        play("d");
        Assert.Equal((1, 0), at(p1));
        Assert.Equal("3", quake[0]);
    }

    [Fact]
    public void WavesSpreadAndAdvanceAtTheirOwnersTurnEnd()
    {
        // the side wave below the bottom row leaves the grid
        play("qd");
        Assert.Equal(new[] { (0, 1), (1, 0) }, waves());
        play("s");
        Assert.Equal(new[] { (0, 1), (1, 0) }, waves());
        // player 1 steps onto its own wave unhurt; the side wave widens
        play("d");
        Assert.Equal(10, p1.getHP());
        Assert.Equal(new[] { (0, 2), (1, 1), (2, 0) }, waves());
    }

    [Fact]
    public void PlayerBelowZeroLosesAndTheGameStops()
    {
        // three more bumps by player 1 take player 2 from 7 to 7 − 3×3 = −2.
        play(meet + "adadad");
        Assert.Equal(-2, p2.getHP());
        Assert.EndsWith("Player 1 wins!", ui);
        play("wd");
        Assert.Equal((14, 0), at(p1));
        Assert.Equal((15, 0), at(p2));
    }

    [Fact]
    public void LayoutPutsEachObjectAtItsCellCentre()
    {
        Vector3 pos = p1.transform.position;
        // a cell's centre is its index minus 12.5 (or 5) plus 0.5, so cell (0,0) maps to (−12,
        // −4.5) and the hazard's (10,5) to (−2, 0.5). The z values 1, 2 and 3 put players in front
        // of waves and waves in front of hazards in Draw.
        Assert.Equal((-12f, -4.5f, 1f), (pos.x, pos.y, pos.z));
        Vector3 scale = p1.transform.localScale;
        Assert.Equal((1f, 1f), (scale.x, scale.y));
        pos = Object.FindObjectOfType<Hazard>().transform.position;
        Assert.Equal((-2f, 0.5f, 3f), (pos.x, pos.y, pos.z));
        play("qd");
        Wave moved = Object.FindObjectsOfType<Wave>().Single(w => grid.getWpos(w).x == 1);
        pos = moved.transform.position;
        Assert.Equal((-11f, -4.5f, 2f), (pos.x, pos.y, pos.z));
        string[] screen = Program.Draw().Split('\n');
        // y −4.5 gives row 9 − floor(0.5) = 9, and x −11 gives column floor(1.5) = 1. The hazard
        // lands on row 9 − 5 = 4, column 10.
        Assert.Equal("1~.......................", screen[9]);
        Assert.Equal("..........#..............", screen[4]);
    }

    [Fact]
    public void HazardBlocksPlayersAndWaves()
    {
        play("wswswswswsdwdsdwdsdwdsdwdsdw");
        Assert.Equal((9, 5), at(p1));
        // d runs into the hazard at (10,5), and s is player 2's move.
        play("ds");
        Assert.Equal((9, 5), at(p1));
        // the launched wave stays in player 1's cell, its side waves beside it
        play("qd");
        Assert.Equal(new[] { (9, 4), (9, 5), (9, 6) }, waves());
    }

    [Fact]
    public void TestSquarePrintsTheFrameCountEachFrame()
    {
        // print writes to standard error. Restoring it in finally keeps a failing test from
        // redirecting later ones.
        TextWriter log = System.Console.Error;
        StringWriter captured = new StringWriter();
        System.Console.SetError(captured);
        try
        {
            play("d");
        }
        finally
        {
            System.Console.SetError(log);
        }
        string[] lines = captured.ToString().Split('\n');
        // BuildScene ran frames 1 and 2, so the key's two frames log 3 and 4.
        Assert.Contains("3", lines);
        Assert.Contains("4", lines);
    }

    [Fact]
    public void MoveWaveOffTheGridOrOntoAnotherWaveDestroysIt()
    {
        // column 19 is the last one, so moving right leaves the grid.
        Wave edge = wave(p1, 19, 3, 1, 0);
        grid.moveWave(edge, 1, 0);
        Assert.False(edge);
        Wave back = wave(p1, 5, 3, 1, 0);
        Wave front = wave(p2, 6, 3, -1, 0);
        grid.moveWave(back, 1, 0);
        Assert.False(back);
        Assert.False(front);
        Assert.Empty(waves());
    }

    [Fact]
    public void WavesHurtTheOpponentOnceAndNeverTheirOwner()
    {
        Wave own = wave(p2, 18, 9, 1, 0);
        grid.moveWave(own, 1, 0);
        Assert.Equal(10, p2.getHP());
        Assert.Equal(new[] { (19, 9) }, waves());
        // the owner's wave is still sitting in player 2's cell, and removing it lets the next wave
        // reach the cell.
        grid.removeWave(19, 9);
        Wave hit = wave(p1, 18, 9, 1, 0);
        grid.moveWave(hit, 1, 0);
        Assert.Equal(8, p2.getHP());
        Assert.False(hit);
        // stepping onto the opponent's wave
        wave(p2, 1, 0, 1, 0);
        grid.moveChar(p1, 1, 0);
        Assert.Equal(8, p1.getHP());
        Assert.Empty(waves());
    }

    [Fact]
    public void PlayersAreBlockedByTheEdgeOtherPlayersAndHazards()
    {
        Assert.False(grid.canMoveC(new Vector2(0f, 0f), -1, 0));
        Assert.False(grid.canMoveC(new Vector2(18f, 9f), 1, 0));
        // (10,5) holds the hazard, and (19,9) holds player 2.
        Assert.False(grid.canMoveC(new Vector2(9f, 5f), 1, 0));
        Assert.True(grid.canMoveC(new Vector2(0f, 0f), 0, 1));
        grid.moveChar(p1, 0, -1);
        Assert.Equal((0, 0), at(p1));
        grid.addHazard(Object.FindObjectOfType<Hazard>(), 1, 0);
        grid.moveChar(p1, 1, 0);
        Assert.Equal((0, 0), at(p1));
    }

    [Fact]
    public void CooldownCountsDownAtEachOwnTurnEndUntilQuakeIsReady()
    {
        // the cooldown drops once at each of player 1's turn ends: the launch sets 4, and the w
        // presses take it to 3, 2 and 1.
        play("qdswwwsw");
        Assert.Equal("1", quake[0]);
        play("sw");
        Assert.Equal("Ready", quake[0]);
        play("sq");
        Assert.Equal("Ready <--", quake[0]);
    }

    [Fact]
    public void ZeroHpIsStillInPlay()
    {
        // 0 HP is not a loss, and the buttonless frame lets the ui refresh.
        p2.takedamage(10);
        Engine.Frame();
        Assert.DoesNotContain("wins", ui);
        play("d");
        Assert.Equal((1, 0), at(p1));
        // one more point takes player 2 to −1, below zero.
        p2.takedamage(1);
        Engine.Frame();
        Assert.EndsWith("Player 1 wins!", ui);
    }
}
