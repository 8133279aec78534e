/*
 * Checks shared UI pieces: button hover, press and release styling with its events, level
 * numbering across hand-built chapters, the Pool keeping one instance, and recycling of effects
 * and score popups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest {
    [Fact]
    public void AButtonShowsHoverAndPressAndFiresItsEvents() {
        Load();
        ButtonControl button = Scene.FireButton;
        Image image = button.transform.FindChild("Animation").GetComponent<Image>();
        int clicks = 0, ups = 0;
        button.OnClickEvent.AddListener(() => clicks++);
        button.OnPointerUpEvent.AddListener(() => ups++);
        button.OnPointerEnter(null);
        Assert.Same(button.PressSprite, image.sprite);
        Assert.Equal(button.PressColor, image.color);
        // Hover alone already shows the press sprite and colour and shrinks the button to 0.9.
        Assert.Equal(0.9f, button.transform.localScale.x, 3);
        button.OnPointerDown(null);
        Engine.Step();
        Assert.Single(Active<Bullet>());
        button.OnPointerUp(null);
        button.OnPointerClick(null);
        Assert.Same(button.NormalSprite, image.sprite);
        Assert.Equal(1, button.transform.localScale.x, 3);
        // The up and click calls each fire their event once.
        Assert.Equal((1, 1), (clicks, ups));
        button.OnPointerEnter(null);
        button.OnPointerExit(null);
        Assert.Equal(button.NormalColor, image.color);
    }

    [Fact]
    public void LevelItemsAreNumberedAcrossChapters() {
        // Builds the SettingLevel, Chapters, Chapter and Level hierarchy in code, with chapters of
        // three and two levels.
        var select = new GameObject("SettingLevel");
        Transform chapters = new GameObject("Chapters").transform;
        chapters.SetParent(select.transform);
        var items = new List<ItemLevel>();
        foreach (int size in new[] { 3, 2 }) {
            Transform chapter = new GameObject("Chapter").transform;
            chapter.SetParent(chapters);
            for (int i = 0; i < size; i++) {
                var level = new GameObject("Level");
                level.transform.SetParent(chapter);
                level.AddComponent<Text>();
                items.Add(level.AddComponent<ItemLevel>());
            }
        }
        select.AddComponent<SettingLevel>();
        Engine.Step();
        // Numbering continues across chapters, so the second chapter holds 4 and 5.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, items.Select(item => item.Level));
        Assert.Equal("5", items[4].GetComponent<Text>().text);
    }

    [Fact]
    public void ThePoolKeepsTheFirstCopyAndDestroysLaterOnes() {
        // Clears the static flag through reflection so a Pool from an earlier test does not count
        // as the first.
        typeof(Pool).GetField("isCreate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Pool first = new GameObject("Pool").AddComponent<Pool>();
        Engine.Step();
        Pool second = new GameObject("Pool").AddComponent<Pool>();
        Engine.Step();
        Assert.True(first != null);
        // The later copy is destroyed on its first step; Unity's == null catches that.
        Assert.True(second == null);
    }

    [Fact]
    public void EffectsRecycleAtTheirEndAndScorePopupsHideAfterASecond() {
        Load();
        GameObject effect = Scene.Manager.BuzzEffect.Spawn(Vector3.zero);
        effect.GetComponent<BuzzAnimation>().End();
        Assert.False(effect.activeSelf);
        // Ending the effect hides it, and the next Spawn hands back the same object.
        Assert.Same(effect, Scene.Manager.BuzzEffect.Spawn(Vector3.zero));
        ScoreView score = Scene.Manager.ScorePrefab.Spawn().GetComponent<ScoreView>();
        score.SetInfor(new Vector2(1, -2), 200);
        Engine.Run(49);
        Assert.True(score.gameObject.activeSelf);
        // SetInfor places the popup at the given point with z 0.
        Assert.Equal("(1.00, -2.00, 0.00)", score.transform.position.ToString());
        Engine.Run(2);
        // Visible at frame 49 and hidden at 51, so one second is about 50 frames.
        Assert.False(score.gameObject.activeSelf);
        Assert.Same(score.gameObject, Scene.Manager.ScorePrefab.Spawn());
    }
}
