/*
 * Checks pickups, hits, lives and revival. Pick applies a gift by index, and these tests expect 0
 * to add a life, 1 a level, 2 the stone cover, 3 the gun, 4 a shield, 5 a freeze and 6 a bomb.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest {
    [Fact]
    public void GiftsGiveALifeALevelAGunAndAShield() {
        Load();
        Pick(0);
        Assert.Equal(4, Player.Life);
        Assert.Equal("4", Scene.Manager.LifeView.text);
        // Each gift also spawns one 500-point popup, and the gift itself is gone.
        Assert.Equal("500", Assert.Single(Active<ScoreView>()).GetComponent<TextMesh>().text);
        Assert.Empty(Active<Gift>());
        Pick(1);
        Assert.True(Player._ani.GetCurrentAnimatorStateInfo(0).IsName("Tank1-2"));
        Pick(3);
        Assert.True(Player.HasGun);
        Assert.Equal(2, Player.NumBullet);
        Pick(1);
        Assert.Equal(4, Player.Level);
        Engine.Run(200);
        Pick(4);
        Engine.Run(700);
        // The gift's shield is still on 700 frames after pickup and off 60 frames later.
        Assert.True(Player.IsProtecting);
        Engine.Run(60);
        Assert.False(Player.IsProtecting);
    }

    [Fact]
    public void FreezeHoldsTheEnemiesTwelveSecondsAndTheBombDestroysThem() {
        Load("Enemy1 1 false\nEnemy2 1 false\nEnemy3 1 false");
        Engine.Run(400);
        Enemy[] enemies = Scene.Enemies.Enemys.ToArray();
        Pick(5);
        string at = string.Join(" ", enemies.Select(e => e.transform.position));
        Engine.Run(550);
        Assert.Equal(at, string.Join(" ", enemies.Select(e => e.transform.position)));
        Engine.Run(60);
        // Positions hold for 550 frames and the freeze clears by 610, matching twelve seconds at
        // 50 frames a second.
        Assert.False(Scene.Enemies.Look);
        Pick(6);
        Assert.Empty(Scene.Enemies.Enemys);
        // Destroyed Unity objects compare equal to null through ==, which Assert.Null would not
        // see.
        Assert.All(enemies, e => Assert.True(e == null));
        Assert.Equal(1, Scene.Manager.GameState);
    }

    [Fact]
    public void TheStoneCoverBlinksAndEndsWithTheWallBricksBack() {
        Load("", Wall);
        Block brick = Scene.Manager.Blocks[22, 10];
        brick.gameObject.SetActive(false);
        Pick(2);
        Assert.True(brick.gameObject.activeSelf);
        Assert.All(Scene.Manager.RocksProtect, r => Assert.True(r.gameObject.activeSelf));
        Engine.Run(805);
        // 805 frames in, the cover is in a hidden phase of its blink; 25 frames later it shows
        // again and the removed brick is back.
        Assert.All(Scene.Manager.RocksProtect, r => Assert.False(r.gameObject.activeSelf));
        brick.gameObject.SetActive(false);
        Engine.Run(25);
        Assert.True(brick.gameObject.activeSelf && Scene.Manager.RocksProtect[0].gameObject.activeSelf);
        // A new pickup while blinking stops the blink and holds the stone 15 s again.
        Pick(2);
        Engine.Run(740);
        Assert.All(Scene.Manager.RocksProtect, r => Assert.True(r.gameObject.activeSelf));
        Engine.Run(530);
        // On for 740 frames, hidden by 1270 and still hidden at 1370, so the blink ends with the
        // cover gone.
        Assert.All(Scene.Manager.RocksProtect, r => Assert.False(r.gameObject.activeSelf));
        Engine.Run(100);
        Assert.False(Scene.Manager.RocksProtect[0].gameObject.activeSelf);
    }

    [Fact]
    public void AShieldedHitIsAbsorbedThenAHitCostsALifeAndTheTankRevives() {
        Load();
        HitPlayer();
        Assert.Equal(3, Player.Life);
        Engine.Run(250);
        // Moves the tank off its spawn tile so the respawn position check below means something.
        Run("key up 10");
        HitPlayer();
        Assert.Equal("2", Scene.Manager.LifeView.text);
        Assert.False(Player.gameObject.activeSelf);
        Assert.Contains(Active<BuzzAnimation>(), b => b.name == "InitTank(Clone)");
        Engine.Run(50);
        Assert.True(Player.gameObject.activeSelf && Player.IsProtecting);
        Assert.Equal(Scene.Tile(24, 8).ToString(), Player.transform.position.ToString());
    }

    [Fact]
    public void TheGunAbsorbsAHitAtTheCostOfALevel() {
        Load();
        // Lets the spawn shield lapse so the hit reaches the gun.
        Engine.Run(250);
        Pick(3);
        HitPlayer();
        Assert.True(Player.gameObject.activeSelf);
        Assert.False(Player.HasGun);
        Assert.Equal(3, Player.Level);
        // Losing the gun drops one level and leaves one bullet at a time.
        Assert.Equal(1, Player.MaxNumBullet);
    }

    [Fact]
    public void TheLastLifeEndsTheGameAndARewardedVideoRevives() {
        Load();
        Engine.Run(250);
        Player.Life = 1;
        HitPlayer();
        Assert.Equal(-1, Scene.Manager.GameState);
        Assert.False(Player.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Scene.Popup.ShowVideo();
        // Finishing the rewarded video closes the popup and brings the tank back with one life and
        // a shield.
        QuangCao.OnRewardComplete();
        Assert.False(Scene.Popup.gameObject.activeSelf);
        Assert.Equal(1, Player.Life);
        Assert.True(Player.gameObject.activeSelf && Player.IsProtecting);
    }
}
