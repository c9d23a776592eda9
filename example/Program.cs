// does the engine's part for the scripts in src/: builds their scene, runs the frames, turns typed
// keys into buttons and draws the camera's view on standard output
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        BuildScene();
        System.Console.Write(Draw());
        int key;
        while ((key = System.Console.Read()) != -1)
        {
            if (Key((char)key))
            {
                System.Console.Write(Draw());
            }
        }
    }

    // the level; turnmaster is made before the players so that it updates before them
    public static void BuildScene()
    {
        Engine.Clear();
        GridBase grid = new GameObject("Grid").AddComponent<GridBase>();
        new GameObject("TurnMaster").AddComponent<TurnMaster>();
        GameObject ui = new GameObject("UI");
        ui.AddComponent<Text>();
        ui.AddComponent<UI>();
        new GameObject("Player1").AddComponent<Player>();
        new GameObject("Player2").AddComponent<Player>();
        // the template that every quake clones, out of the camera's view
        Wave wave = new GameObject("Wave").AddComponent<Wave>();
        wave.transform.position = new Vector3(0f, 100f, 2f);
        Hazard hazard = new GameObject("Hazard").AddComponent<Hazard>();
        new GameObject("TestSquare").AddComponent<TestSquare>();
        Engine.Frame();
        grid.addHazard(hazard, 10, 5);
        // a frame with no button lays out the players and the hazard
        Engine.Frame();
    }

    // a frame with the key's button down, then one with none; false for a key that is ignored
    public static bool Key(char key)
    {
        string button = key switch
        {
            'w' => "Up",
            'a' => "Left",
            's' => "Down",
            'd' => "Right",
            'q' => "Quake",
            _ => null
        };
        if (button == null)
        {
            return false;
        }
        Engine.Frame(button);
        Engine.Frame();
        return true;
    }

    // the camera's view from x -12.5 to 12.5 and y -5 to 5, a character a unit, then the ui's text
    public static string Draw()
    {
        char[,] view = new char[10, 25];
        float[,] depth = new float[10, 25];
        for (int row = 0; row < 10; row++)
        {
            for (int col = 0; col < 25; col++)
            {
                view[row, col] = '.';
                depth[row, col] = float.MaxValue;
            }
        }
        var shown = Object.FindObjectsOfType<Player>().Select(p => ((Component)p, p.name == "Player1" ? '1' : '2'))
            .Concat(Object.FindObjectsOfType<Wave>().Select(w => ((Component)w, '~')))
            .Concat(Object.FindObjectsOfType<Hazard>().Select(h => ((Component)h, '#')));
        foreach ((Component part, char glyph) in shown)
        {
            Vector3 at = part.transform.position;
            int col = (int)System.Math.Floor(at.x + 12.5f);
            int row = 9 - (int)System.Math.Floor(at.y + 5f);
            // the lower z is in front
            if (row >= 0 && row < 10 && col >= 0 && col < 25 && at.z < depth[row, col])
            {
                view[row, col] = glyph;
                depth[row, col] = at.z;
            }
        }
        StringBuilder screen = new StringBuilder();
        for (int row = 0; row < 10; row++)
        {
            for (int col = 0; col < 25; col++)
            {
                screen.Append(view[row, col]);
            }
            screen.Append('\n');
        }
        return screen.Append(Object.FindObjectOfType<Text>().text).Append('\n').ToString();
    }
}
