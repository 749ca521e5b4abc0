/*
 * Runs Level1 and checks the number keys for rendering path, sun turn and lighting keyword, and
 * the map's icon boxes taken from the host's GUI record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Program;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void KeysSetTheRenderingPathTurnTheSunAndChooseOneLightingKeyword()
    {
        Scenes.Level1();
        Host.Frame(Step);
        Press("1");
        Assert.Equal(RenderingPath.Forward, Camera.main.renderingPath);
        Press("2");
        Assert.Equal(RenderingPath.DeferredLighting, Camera.main.renderingPath);

        Transform sun = GameObject.Find("01 Sun").transform;
        Vector3 place = sun.position;
        Press("3");
        Press("3");
        // Two presses of 3 must leave the sun's y angle at 20 degrees with its position unchanged,
        // so it turns in place.
        Assert.Equal(20, sun.eulerAngles.y, 0.01);
        Assert.True(sun.position == place);

        Press("4");
        Assert.True(Shader.IsKeywordEnabled("LUX_LIGHTING_BP"));
        Assert.False(Shader.IsKeywordEnabled("LUX_LIGHTING_CT"));
        Press("5");
        Assert.True(Shader.IsKeywordEnabled("LUX_LIGHTING_CT"));
        Assert.False(Shader.IsKeywordEnabled("LUX_LIGHTING_BP"));
    }

    [Fact]
    public void TheMapDrawsScaledIconsWithZFlippedAndDropsTheLastEnemiesAsEnemy1Grows()
    {
        Scenes.Level level = Scenes.Level1();
        level.player.transform.position = new Vector3(500, 0, 250);
        Host.Frame(Step);
        Rect[] icons = Host.gui.Where(d => d.kind == "Box").Select(d => d.rect).ToArray();
        // Map x 100 and map z 50 on the 200 x 200 map at (762, 510), with 10-pixel icons.
        Assert.Equal(new Rect(857, 655, 10, 10), icons[0]);
        Assert.Equal(new Rect(857, 525, 10, 10), icons[1]);
        Near(level.map.enemy.Select(Icon), icons.Skip(2));

        // With enemy1 at 2, only the first three enemies keep icons.
        WeaponScript.enemy1 = 2;
        Host.Frame(Step);
        icons = Host.gui.Where(d => d.kind == "Box").Select(d => d.rect).ToArray();
        Near(level.map.enemy.Take(3).Select(Icon), icons.Skip(2));
    }

    static void Near(IEnumerable<Rect> expected, IEnumerable<Rect> actual)
    {
        Assert.Equal(expected.Count(), actual.Count());
        // Only x and y are compared, by their summed absolute gap under 0.01; width and height are
        // not.
        Assert.All(expected.Zip(actual), pair => Assert.True(Math.Abs(pair.First.x - pair.Second.x) + Math.Abs(pair.First.y - pair.Second.y) < 0.01));
    }

    /// <summary>
    /// Centres a 10-pixel box on the world position divided by 5, with z counted upward from the
    /// map's bottom edge at 510 + 200, because screen y grows downward.
    /// </summary>
    static Rect Icon(Transform enemy) => new Rect(762 + enemy.position.x / 5 - 5, 510 + 200 - enemy.position.z / 5 - 5, 10, 10);
}
