/*
 * Checks tank movement through the shared test base: Load builds a level from enemy lines, whose
 * last field sets IsSpecial, and block tuples, Run plays scripted key, touch and stick input, and
 * Engine.Run advances frames. Cases cover map building, the spawn shield, borders, obstacles,
 * joystick modes, direction fallback and the D-pad.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MoveTests : GameTest {
    [Fact]
    public void StartBuildsTheMapFromTheLevelAndShieldsThePlayer() {
        Load("Enemy1 1 false\nEnemy3 2 true", ('S', 0, 4), ('W', 10, 10), ('B', 20, 20));
        Block[,] blocks = Scene.Manager.Blocks;
        // The checks read cells beside each tuple's corner: stone at (0, 4) is read at [1, 5],
        // water at (10, 10) at [10, 11] and brick at (20, 20) at [21, 20].
        Assert.Equal("Stone", blocks[1, 5].tag);
        Assert.Equal("Water", blocks[10, 11].tag);
        Assert.Equal(1, blocks[21, 20].Id);
        Assert.Null(blocks[5, 5]);
        // The first index maps to a downward y and the second to x, each shifted half a tile and
        // scaled by 0.18, so cell [21, 20] lands at (3.69, -3.87).
        Assert.Equal(new Vector3(20.5f * 0.18f, -21.5f * 0.18f).ToString(), blocks[21, 20].transform.position.ToString());
        Assert.Equal(new[] { "Enemy1", "Enemy3" }, Scene.Enemies.Tanks.Select(t => t.Tank));
        Assert.True(Scene.Enemies.Tanks[1].IsSpecial);
        Assert.True(Player.IsProtecting && Player.transform.FindChild("Protect").gameObject.activeSelf);
        Engine.Run(250);
        Assert.False(Player.IsProtecting);
    }

    [Fact]
    public void ArrowKeysMoveAndTurnTheTankUpToTheBorder() {
        Load();
        Run("key up 20");
        Engine.Run(10);
        // Four steps of 0.12 above the start row at -4.5 give -4.02, checked to three places.
        Assert.Equal(-4.5f + 4 * 0.12f, Player.transform.position.y, 3);
        Run("key left 1");
        Assert.Equal(MoveDirection.Left, Player.CurrentDirection);
        Assert.Equal(90, Player._ani.transform.eulerAngles.z);
        Run("key down 40");
        Engine.Run(10);
        // Forty frames of down end back at -4.5, so the start row is the bottom border.
        Assert.Equal(-4.5f, Player.transform.position.y, 3);
    }

    [Theory]
    [InlineData('B')]
    [InlineData('S')]
    [InlineData('W')]
    public void BricksStoneAndWaterBlockTheTank(char block) {
        // The player starts at tile (24, 8), so a block at (22, 8) is directly above it.
        Load("", (block, 22, 8));
        Run("key up 20");
        Assert.Equal(-4.5f, Player.transform.position.y, 3);
    }

    [Fact]
    public void EnemiesBlockTheTank() {
        Load("Enemy1 1 false");
        SpawnFrozen(22, 8);
        Run("key up 20");
        Assert.Equal(-4.5f, Player.transform.position.y, 3);
    }

    [Theory]
    [InlineData(JoytickMode.Static, 0.48f, 0)]
    [InlineData(JoytickMode.Dynamic1, 0.36f, 0.12f)]
    [InlineData(JoytickMode.Dynamic2, 0, 0.48f)]
    [InlineData(JoytickMode.Dynamic3, 0, 0.48f)]
    public void TouchJoystickMovesTheTankByItsMode(JoytickMode mode, float right, float up) {
        PlayerPrefs.SetInt("Joytick", (int)mode);
        Load();
        // Pressed right of and below the stick's home, then dragged up: a floating stick follows the press.
        Run("touch 400 150 400 280 20");
        Engine.Run(10);
        // From x 1.62 the tank moves right, up or both by the amounts in the data; Dynamic2 and
        // Dynamic3 expect the same pure upward move.
        Assert.Equal(1.62f + right, Player.transform.position.x, 2);
        Assert.Equal(-4.5f + up, Player.transform.position.y, 2);
    }

    [Fact]
    public void EasyTouchStickMovesTheTank() {
        Load();
        Run("stick 1 0 20");
        Assert.True(Player.transform.position.x > 1.9f);
        Assert.Equal(MoveDirection.Right, Player.JoytickDirection);
    }

    [Fact]
    public void BlockedJoysticksTryTheNeighbouringDirection() {
        // Bricks in row 22 from column 2 to 8 block every way up along the tank's leftward path.
        Load("", ('B', 22, 2), ('B', 22, 4), ('B', 22, 6), ('B', 22, 8));
        // 120 degrees: up is blocked, so the tank goes left.
        Run("stick -0.5 0.866 20");
        Assert.True(Player.transform.position.x < 1.4f);
        Assert.Equal(-4.5f, Player.transform.position.y, 3);
        float x = Player.transform.position.x;
        // A drag of -75, +130 pixels is the same 120 degrees, so the touch stick gets the same
        // fallback.
        Run("touch 250 250 175 380 20");
        Assert.True(Player.transform.position.x < x - 0.2f);
        Assert.Equal(-4.5f, Player.transform.position.y, 3);
    }

    [Fact]
    public void DpadButtonMovesTheTankWhileHeldAndHighlightsIt() {
        Load();
        ButtonControl left = Scene.Dpad[(int)MoveDirection.Left];
        left.OnPointerDown(null);
        Engine.Run(30);
        Assert.True(DPadControl.Instance.Current.activeSelf);
        // Current is the highlight image of the held direction.
        Assert.Same(DPadControl.Instance.Directs[(int)MoveDirection.Left], DPadControl.Instance.Current);
        left.OnPointerUp(null);
        Assert.False(DPadControl.Instance.Current.activeSelf);
        float x = Player.transform.position.x;
        Assert.True(x < 1.2f);
        Engine.Run(20);
        Assert.Equal(x, Player.transform.position.x, 1);
    }
}
