/*
 * Checks the player's firing on levels built by GameTest: shell speed per level, one shell out at
 * a time, a held key that repeats, the break an impact makes in brick, stone that gives way only
 * to level-four shells, and the castle hit that ends the game. Blocks are read through
 * Scene.Manager.Blocks, where a broken cell's object is inactive.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FireTests : GameTest {
    /// <summary>
    /// A 2x2 group fills four cells, so one group placed at (20, 8) is read here as cells (20, 8),
    /// (20, 9), (21, 8) and (21, 9).
    /// </summary>
    bool Standing(int row, int coll) => Scene.Manager.Blocks[row, coll].gameObject.activeSelf;

    [Fact]
    public void SpaceAndTheFireButtonShootAtTheLevelsSpeed() {
        Load();
        Run("key space 1");
        Bullet shell = Assert.Single(Active<Bullet>());
        Assert.Equal("PlayerBullet", shell.tag);
        // At the starting level the shell climbs at 4 units per frame-time along y. After
        // Player.Level is set to 2 it climbs at 8, and both are checked to 3 decimals.
        Assert.Equal(4, shell.GetComponent<Rigidbody2D>().velocity.y, 3);
        Engine.Run(80);
        Assert.Empty(Active<Bullet>());
        Player.Level = 2;
        Run("press fire 1");
        Assert.Equal(8, Assert.Single(Active<Bullet>()).GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void OneShellIsOutAtATimeAndHoldingFiresEveryFourTenths() {
        Load("", ('B', 14, 8), ('B', 16, 8), ('B', 18, 8), ('B', 20, 8));
        Run("key space 1");
        Run("key space 1");
        // The second press comes while the first shell is still out, so it adds no shell.
        Assert.Single(Active<Bullet>());
        Engine.Run(20);
        Assert.Equal(1, Player.NumBullet);
        Run("key space 50");
        Engine.Run(30);
        // Range(14, 8) is rows 14 to 21 of column 8, the left half of the four stacked groups.
        // Four of these eight cells are broken by the held key.
        Assert.Equal(4, Enumerable.Range(14, 8).Count(row => !Standing(row, 8)));
    }

    [Fact]
    public void AShellBreaksTheBricksRoundTheImpactWithAnExplosion() {
        Load("", ('B', 20, 8));
        Run("key space 1");
        Engine.Run(20);
        // The shell comes up from below, so the impact breaks the group's lower row 21 across both
        // columns and leaves row 20 standing.
        Assert.False(Standing(21, 8) || Standing(21, 9));
        Assert.True(Standing(20, 8) && Standing(20, 9));
        Assert.NotEmpty(Active<BuzzAnimation>());
        Assert.Empty(Active<Bullet>());
    }

    [Fact]
    public void OnlyLevelFourShellsBreakStone() {
        Load("", ('S', 20, 8));
        Run("key space 1");
        Engine.Run(20);
        // At the starting level the shell leaves stone intact. After Player.Level is set to 4, the
        // same shot breaks row 21.
        Assert.True(Standing(21, 8) && Standing(21, 9));
        Player.Level = 4;
        Run("key space 1");
        Engine.Run(20);
        Assert.False(Standing(21, 8) || Standing(21, 9));
    }

    [Fact]
    public void AShellOnTheCastleEndsTheGameAndFireIsRefused() {
        Load();
        Run("key right 1");
        // The player turns right for one frame and fires, hitting the castle. GameState becomes
        // -1, the castle shows ImgDie, and a later shot makes no bullet.
        Run("key space 1");
        Engine.Run(20);
        Assert.Equal(-1, Scene.Manager.GameState);
        Assert.Same(Scene.Castle.ImgDie, Scene.Castle.GetComponent<SpriteRenderer>().sprite);
        Run("key space 1");
        Assert.Empty(Active<Bullet>());
    }
}
