/*
 * Exercises the game end to end: scene builders come from Program.Register, time advances only
 * through Program.Wait and Program.Click, and assertions read script fields and UI component
 * state. xUnit builds a new instance for every test, so the constructor's LoadScene gives each
 * test a freshly cleared and rebuilt Level 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    readonly ItemPlacingScript placer;
    readonly LevelControlScript level;
    readonly SignScript signA;
    readonly SignScript signB;

    /// <summary>
    /// First and Last pick Sign A and Sign B because Find walks Engine.scene in creation order and
    /// BuildLevel creates Sign A first.
    /// </summary>
    public GameTests()
    {
        Program.Register();
        SceneManager.LoadScene("Level 1");
        placer = Engine.Find<ItemPlacingScript>().Single();
        level = Engine.Find<LevelControlScript>().Single();
        signA = Engine.Find<SignScript>().First();
        signB = Engine.Find<SignScript>().Last();
    }

    static LemmingScript[] Lemmings(string tag)
    {
        return Engine.Find<LemmingScript>().Where(l => l.tag == tag).ToArray();
    }

    /// <summary>
    /// Null means the sign has no material yet.
    /// </summary>
    static string Shown(SignScript sign)
    {
        return sign.signifier.GetComponent<MeshRenderer>().material?.name;
    }

    [Fact]
    public void MenuPlaysLevelOneAndQuits()
    {
        SceneManager.LoadScene("Main Menu");
        MenuControlScript menu = Engine.Find<MenuControlScript>().Single();
        bool quit = false;
        Application.quitting += () => quit = true;
        menu.quitGame();
        Assert.True(quit);
        menu.playGame();
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.Single(GameObject.FindGameObjectsWithTag("Spawner"));
    }

    [Fact]
    public void SpawnerSendsGreenThenPurpWalkingUp()
    {
        // Expects one green within 55 frames, then straight travel along +z at lemmingSpeed,
        // compared to three decimals, with no purple yet.
        Program.Wait(1.1f);
        LemmingScript green = Lemmings("Green").Single();
        Vector3 start = green.transform.position;
        Program.Wait(0.4f);
        Assert.Equal(0, green.transform.position.x);
        Assert.Equal(start.z + 0.4f * green.lemmingSpeed, green.transform.position.z, 3);
        Assert.Empty(Lemmings("Purp"));
        Program.Wait(0.6f);
        Assert.True(Lemmings("Purp").Single().transform.position.z < 0.5f);
    }

    [Fact]
    public void SignsTurnEachColourTheirWay()
    {
        placer.newItem("Horizontal");
        // Clicks land by world x and z: (0, 5) is Sign A's centre, while (3, 0) lies over no sign,
        // so Sign B must stay without a material.
        Program.Click(0, 5);
        Program.Click(3, 0);
        Assert.Equal("Horizontal", Shown(signA));
        Assert.Null(Shown(signB));
        Program.Wait(2.5f);
        Assert.Equal(new Vector3(-1, 0, 0), Lemmings("Green").Single().lemmingVelocity);
        Program.Wait(1.2f);
        Assert.Equal(new Vector3(1, 0, 0), Lemmings("Purp").Single().lemmingVelocity);
        Program.Wait(0.8f);
        Assert.Equal("1", level.greensGotText.GetComponent<Text>().text);
        Assert.Equal("1", level.purpsGotText.GetComponent<Text>().text);

        placer.newItem("Vertical");
        Program.Click(0, 5);
        Assert.Equal("Vertical", Shown(signA));
        Program.Wait(1);
        Assert.Equal(new Vector3(0, 0, 1), Lemmings("Purp").Single().lemmingVelocity);
        Program.Wait(1);
        Assert.Equal(new Vector3(0, 0, -1), Lemmings("Green").Single().lemmingVelocity);
    }

    [Fact]
    public void TransportersPairAndTeleportOnce()
    {
        placer.newItem("Transporter");
        Program.Click(0, 5);
        // (-5, -3) is Sign B, so the two transporter clicks pair the signs both ways.
        Program.Click(-5, -3);
        Assert.Same(signB.gameObject, signA.partnerPortal);
        Assert.Same(signA.gameObject, signB.partnerPortal);
        Program.Wait(2.5f);
        LemmingScript green = Lemmings("Green").Single();
        Assert.Equal(-5, green.transform.position.x);
        Assert.True(green.transform.position.z < -1.5f);
        Program.Wait(1);
        Assert.Equal(-5, green.transform.position.x);
        Assert.True(green.transform.position.z > 0);

        // Clicking an already paired sign must leave both the equipped item and the pairing
        // unchanged.
        Program.Click(0, 5);
        Assert.Equal("Transporter", placer.currentlyEquipped);
        Assert.Same(signB.gameObject, signA.partnerPortal);
    }

    [Fact]
    public void GoalsTakeOwnColourAndKillWallsKill()
    {
        Program.Wait(1.1f);
        LemmingScript first = Lemmings("Green").Single();
        Program.Wait(1.4f);
        placer.newItem("Transporter");
        Program.Click(0, 5);
        Program.Click(-5, -3);
        LemmingScript purp = Lemmings("Purp").Single();
        // 3.2 seconds carries the purple through the green goal at x -5, which must not count it;
        // half a second later the wall at z 12, reached once z passes 11, must have removed it.
        Program.Wait(3.2f);
        Assert.DoesNotContain(first.gameObject, Engine.scene);
        Assert.Equal(-5, purp.transform.position.x);
        Assert.True(purp.transform.position.z > 8.5f);
        Assert.Equal("0", level.purpsGotText.GetComponent<Text>().text);
        Program.Wait(0.5f);
        Assert.DoesNotContain(purp.gameObject, Engine.scene);
    }

    [Fact]
    public void WinningStopsSpawnersAndLevelsFlow()
    {
        placer.newItem("Horizontal");
        Program.Click(0, 5);
        // With Sign A horizontal, ten seconds must be enough for both goals to fill their counts
        // and the level to show its win screen with no lemmings left.
        Program.Wait(10);
        Assert.True(level.winText.GetComponent<Text>().enabled && level.winBG.GetComponent<Image>().enabled);
        Assert.True(level.nextButton.GetComponent<Image>().enabled && level.nextButtonText.GetComponent<Text>().enabled);
        Assert.Empty(Engine.Find<LemmingScript>());

        level.retryLevel();
        LevelControlScript retried = Engine.Find<LevelControlScript>().Single();
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.Equal("0", retried.greensGotText.GetComponent<Text>().text);
        retried.backToMenu();
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        // The controller from the discarded scene can still load Level 2, and nextLevel on Level
        // 2, the final level, must return to the menu.
        retried.nextLevel();
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Engine.Find<LevelControlScript>().Single().nextLevel();
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }
}
