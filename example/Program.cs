// The start: loads the scene as Unity would, then reads commands from standard input, one a line,
// feeds the input, runs the frames and draws the board.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program {
    /// <summary>
    /// A single event object, built with a null event system, is passed to every simulated pointer
    /// call in Command, so handlers get no position from it.
    /// </summary>
    static readonly PointerEventData Pointer = new PointerEventData(null);

    public static void Main(string[] args) {
        // The optional second argument seeds Random. The same level, seed and commands then give
        // the same gift places and the same board.
        if (args.Length > 1) {
            UnityEngine.Random.InitState(int.Parse(args[1]));
        }
        // args[0] is the path of the level text. Load only builds the objects, and the Step below
        // is the first frame.
        Scene scene = Scene.Load(File.ReadAllText(args[0]));
        // The first frame: Start builds the map.
        Engine.Step();
        string line;
        // Input is read until it ends. A trimmed "show" prints the board in mid-run, every other
        // line goes to Command, and one last board is printed when input ends.
        while ((line = Console.ReadLine()) != null) {
            if (line.Trim() == "show") {
                Console.WriteLine(Board(scene));
            } else {
                Command(scene, line);
            }
        }
        Console.WriteLine(Board(scene));
    }

    // key up|down|left|right|space N, press fire|up|down|left|right N, touch X1 Y1 X2 Y2 N, stick X Y N, wait N.
    public static void Command(Scene scene, string line) {
        // Tokens are split on spaces with empty ones dropped. Lines with fewer than two tokens are
        // ignored. The last token is always the frame count; for "key up 5" that is 5, and
        // int.Parse throws if it is not a number.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length < 2) {
            return;
        }
        int frames = int.Parse(w[w.Length - 1]);
        switch (w[0]) {
            case "wait":
                Engine.Run(frames);
                break;
            case "key":
                // "up" becomes "upArrow" and is parsed without regard to case, giving
                // KeyCode.UpArrow. Space is handled apart because there is no SpaceArrow. Press
                // marks the key as down as well as held, so GetKeyDown is true only in the first
                // of the frames.
                KeyCode key = w[1] == "space" ? KeyCode.Space : Enum.Parse<KeyCode>(w[1] + "Arrow", true);
                Engine.Press(key);
                Engine.Run(frames);
                Engine.Release(key);
                break;
            case "press":
                // As the event system does for a touch on a button.
                ButtonControl button = w[1] == "fire" ? scene.FireButton : scene.Dpad[(int)Enum.Parse<MoveDirection>(w[1], true)];
                // Enter and down come before the held frames; up, click and exit come after them.
                button.OnPointerEnter(Pointer);
                button.OnPointerDown(Pointer);
                Engine.Run(frames);
                button.OnPointerUp(Pointer);
                button.OnPointerClick(Pointer);
                button.OnPointerExit(Pointer);
                break;
            case "touch":
                var from = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                var to = new Vector2(float.Parse(w[3]), float.Parse(w[4]));
                // One touch is added at the start point. On frame i of N it moves to Lerp(from,
                // to, i/N): with N=4 that is 0.25, 0.5, 0.75, then exactly `to`. With N=0 the loop
                // is skipped and down is followed at once by up.
                Engine.Touches.Add(from);
                scene.Joytick.OnPointerDown(Pointer);
                for (int i = 1; i <= frames; i++) {
                    Engine.Touches[0] = Vector2.Lerp(from, to, (float)i / frames);
                    scene.Joytick.OnDrag(Pointer);
                    // Each drag step is followed by exactly one frame, so the joystick sees the
                    // new touch before that frame's updates.
                    Engine.Step();
                }
                scene.Joytick.OnPointerUp(Pointer);
                Engine.Touches.Clear();
                break;
            case "stick":
                // The stub joystick invokes onMove each frame while either axis is non-zero.
                // Zeroing both afterwards stops the movement calls.
                scene.Stick.axisX.axisValue = float.Parse(w[1]);
                scene.Stick.axisY.axisValue = float.Parse(w[2]);
                Engine.Run(frames);
                scene.Stick.axisX.axisValue = 0;
                scene.Stick.axisY.axisValue = 0;
                break;
        }
    }

    // The 26x26 grid, then a status line. Each thing shows on every cell whose centre lies inside its collider.
    public static string Board(Scene scene) {
        // Rows run top to bottom. The centre of cell (r, c) is at x=(c+0.5)*BlockSize and
        // y=-(r+0.5)*BlockSize, which is where ManagerController places blocks.
        var grid = new char[26, 26];
        for (int r = 0; r < 26; r++) {
            for (int c = 0; c < 26; c++) {
                grid[r, c] = '.';
            }
        }
        // Tags are drawn in this order, so later ones overwrite earlier ones on a shared cell and
        // tanks show over terrain. The letter is picked by the tag's index, so Brick gives B and
        // Enemy gives E. Border objects are not listed and are not drawn.
        string[] tags = { "Brick", "Stone", "Water", "Castle", "Gift", "Player", "Enemy" };
        foreach (string tag in tags) {
            foreach (GameObject go in Engine.Objects) {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (go.tag != tag || !go.activeInHierarchy || box == null) {
                    continue;
                }
                Vector3 p = go.transform.position;
                for (int r = 0; r < 26; r++) {
                    for (int c = 0; c < 26; c++) {
                        // Both tests are strict. Worked example: the player at Tile(24,8) is at
                        // (1.62, -4.5) with a 0.34 box, half 0.17. Column 8's centre at 1.53 and
                        // column 9's at 1.71 are each 0.09 away, so both are covered. Column 7's
                        // centre at 1.35 is 0.27 away, so it is not.
                        if (Math.Abs((c + 0.5f) * Scene.BlockSize - p.x) < box.size.x / 2 && Math.Abs(-(r + 0.5f) * Scene.BlockSize - p.y) < box.size.y / 2) {
                            grid[r, c] = "BSWCGPE"[Array.IndexOf(tags, tag)];
                        }
                    }
                }
            }
        }
        var text = new StringBuilder();
        for (int r = 0; r < 26; r++) {
            for (int c = 0; c < 26; c++) {
                text.Append(grid[r, c]);
            }
            text.AppendLine();
        }
        // GameState + 1 picks the word: -1 gives game over, 0 gives playing and 1 gives level
        // complete. Any other state would index outside the array.
        string[] states = { "game over", "playing", "level complete" };
        // Score is static on ManagerController, not read from the scene's manager instance.
        // Enemies are counted as listed on the field and still queued.
        text.Append($"Score: {ManagerController.Score}  Life: {scene.Player.Life}  Enemies: {scene.Enemies.Enemys.Count} on field, {scene.Enemies.Tanks.Count} queued  State: {states[scene.Manager.GameState + 1]}");
        return text.ToString();
    }
}
