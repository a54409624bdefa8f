namespace DORRANIA.Tests;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx.Bootstrap;
using DiskCardGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the plug-in as the host does: the cabin set up, the plug-in loaded through the
/// chainloader, frames run with keys and buttons held. The stand-ins and the plug-in keep static
/// state, so every test sets everything up anew, and the tests of this one class run one at a time.
/// </summary>
public class PluginTests : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Console is process-wide, so the original writer is kept here and put back in Dispose.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private readonly Plugin plugin;

    public PluginTests()
    {
        Console.SetOut(this.output);
        // A new file per test means File.Exists starts false and no two tests share a save.
        SaveManager.SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        // The flag is static, so a new plug-in instance would not reset it between tests.
        Plugin.allcardssummoned = false;
        // This must run before Load: SitAtTable replaces the scene list, and the manager object
        // that Load creates would otherwise drop out of it, so Frame.Run would never call the
        // plug-in's Update.
        Cabin.SitAtTable();
        Chainloader.Load(typeof(Plugin).Assembly);
        // Load overwrites this GUID's entry each time, so this gives the instance of this test.
        this.plugin = (Plugin)Chainloader.Plugins["talmerel.inscryption.dorrania"];
    }

    public void Dispose()
    {
        Console.SetOut(this.console);
        File.Delete(SaveManager.SaveFilePath);
    }

    private static List<CardInfo> Catalogue => ScriptableObjectLoader<CardInfo>.allData;

    /// <summary>
    /// Objects come back in the order they joined the scene, which the layout assertions rely on.
    /// </summary>
    private static GameObject[] TableCards => GameObject.FindGameObjectsWithTag("Player");

    private static IEnumerable<CardInfo> Table => TableCards.Select(o => o.GetComponent<PlayableCard>().Info);

    /// <summary>
    /// Mouse at the origin and no buttons; the keys given stay down through every frame.
    /// </summary>
    private static void Frames(int count, params KeyCode[] held)
    {
        for (int n = 0; n < count; n++)
        {
            Frame.Run(held, new int[0], default);
        }
    }

    /// <summary>
    /// Holds the key for the given frames, then runs one frame with it released.
    /// </summary>
    private static void Press(KeyCode key, int frames = 1)
    {
        Frames(frames, key);
        // The released frame is needed because GetKeyUp is true only in the frame after the key
        // was held.
        Frames(1);
    }

    private static void Click(int button, float x, float y)
    {
        Frame.Run(new KeyCode[0], new[] { button }, new Vector3(x, y, 0));
        Frame.Run(new KeyCode[0], new int[0], new Vector3(x, y, 0));
    }

    /// <summary>
    /// A page of 15 slots showing these cards, the slots past their end showing Squirrel.
    /// </summary>
    private static IEnumerable<CardInfo> Page(IEnumerable<CardInfo> cards)
    {
        // For example, Skip(14) of the catalogue leaves six entries, Squirrel to Frog, which are
        // followed by nine padding Squirrels.
        return cards.Concat(Enumerable.Repeat(Catalogue.Find(c => c.name == "Squirrel"), 15)).Take(15);
    }

    [Fact]
    public void LoadingFindsThePluginByItsGuidAndItsAwakeGivesItALog()
    {
        // The expected text follows ManualLogSource's "[Warning:name] data" format, so it shows
        // that the log takes the attribute's name, dorrania.
        Press(KeyCode.X);

        Assert.Contains("[Warning:dorrania] destroyed", this.output.ToString());
    }

    [Fact]
    public void TheCabinLaysOutOneCardAFrameInThreeRowsOfFive()
    {
        Frames(1);
        Assert.Single(TableCards);

        // Twenty more frames still give fifteen cards, so the layout stops at one full table.
        Frames(20);
        GameObject[] cards = TableCards;
        Assert.Equal(15, cards.Length);
        for (int k = 0; k < 15; k++)
        {
            // For example, k = 7 gives x = -4.5 + 2·2 = -0.5 and y = 6 + 2·1 = 8.
            Assert.Equal(-4.5f + 2 * (k % 5), cards[k].transform.position.x);
            Assert.Equal(6f + 2 * (k / 5), cards[k].transform.position.y);
            Assert.Equal("Card", cards[k].name);
            Assert.Same(Catalogue[k], cards[k].GetComponent<PlayableCard>().Info);
            Assert.Same(Catalogue[k], cards[k].GetComponent<PlayableCard>().renderInfo.baseInfo);
        }
    }

    [Fact]
    public void XAndZPageOnAndBack()
    {
        Frames(15);

        Press(KeyCode.X);
        Frames(15);
        // The second page starts at index 14, not 15.
        Assert.Equal(Page(Catalogue.Skip(14)), Table);

        Press(KeyCode.Z);
        Frames(15);
        Assert.Equal(Page(Catalogue), Table);
    }

    /// <summary>
    /// Alpha5 matches Moose and Bear. The Alpha9 predicate reads learnedCards at the time of the
    /// assertion.
    /// </summary>
    public static TheoryData<KeyCode, Predicate<CardInfo>> Categories => new TheoryData<KeyCode, Predicate<CardInfo>>
    {
        { KeyCode.Alpha1, c => c.IsOfTribe(Tribe.Canine) },
        { KeyCode.Alpha2, c => c.IsOfTribe(Tribe.Bird) },
        { KeyCode.Alpha3, c => c.IsOfTribe(Tribe.Hooved) },
        { KeyCode.Alpha4, c => c.IsOfTribe(Tribe.Reptile) },
        { KeyCode.Alpha5, c => c.onePerDeck },
        { KeyCode.Alpha6, c => c.HasTrait(Trait.Ant) },
        { KeyCode.Alpha7, c => c.HasTrait(Trait.Terrain) },
        { KeyCode.Alpha8, c => c.HasTrait(Trait.Uncuttable) },
        { KeyCode.Alpha9, c => ProgressionData.learnedCards.Contains(c.name) },
    };

    [Theory]
    [MemberData(nameof(Categories))]
    public void NumberKeysPickACategoryForTheNextPage(KeyCode key, Predicate<CardInfo> category)
    {
        Frames(15);

        Press(key);
        Press(KeyCode.Z, 2);
        Frames(15);

        // For Alpha1, for example, this is Wolf and Coyote followed by thirteen Squirrels.
        Assert.Equal(Page(Catalogue.FindAll(category)), Table);
    }

    [Fact]
    public void TheLearnedPageFollowsTheSaveAndZeroBringsBackTheCatalogue()
    {
        Press(KeyCode.Alpha9);
        // Frog is learned after 9 is pressed but before the page is built, so the page must read
        // the save when it lays out.
        ProgressionData.learnedCards.Add("Frog");
        Press(KeyCode.Z, 2);
        Frames(15);
        Assert.Contains(Table, c => c.name == "Frog");

        Press(KeyCode.Alpha0);
        Press(KeyCode.Z, 2);
        Frames(15);
        Assert.Equal(Page(Catalogue), Table);
    }

    [Fact]
    public void ThePlayerGetsOneDirectionalLight()
    {
        // After thirty frames there is still exactly one light, so it is not added again each
        // frame.
        Frames(30);

        Light light = Assert.Single(GameObject.Find("FirstPersonController").GetComponents<Light>());
        Assert.Equal(LightType.Directional, light.type);
    }

    [Fact]
    public void TheMiddleButtonAddsTheCardToTheDeckAndSaves()
    {
        Frames(15);
        GameObject wolf = TableCards[0];

        // The camera's ray at (-4.5, 6) falls within 1 unit of Wolf only, since table cards are 2
        // apart and the choice cards lie at y = 2.
        Click(2, -4.5f, 6);

        CardPile pile = CardSingleChoicesSequencer.Instance.deckPile;
        Assert.Equal(new[] { wolf.transform }, pile.cards);
        Assert.Equal(pile.transform.position, wolf.transform.position);
        Assert.Equal(new[] { Catalogue[0] }, SaveManager.SaveFile.CurrentDeck.Cards);
        // SaveToFile writes one name per line.
        Assert.Equal(new[] { "Wolf" }, File.ReadAllLines(SaveManager.SaveFilePath));
    }

    [Fact]
    public void TheLeftButtonTakesTheCardOutOfThePools()
    {
        Frames(15);

        // (-2.5, 6) is the second slot, Coyote, catalogue entry 1.
        Click(0, -2.5f, 6);

        Assert.Null(Catalogue[1].metaCategories);
        Assert.NotNull(Catalogue[0].metaCategories);
    }

    [Fact]
    public void TheRightButtonDeletesATableCardOrAChoiceCardFromTheCatalogue()
    {
        Frames(15);
        CardInfo coyote = Catalogue[1];
        CardInfo choice = GameObject.Find("SelectableCard").GetComponent<SelectableCard>().Info;

        Click(1, -2.5f, 6);
        // (-2, 2) is the first choice card, which shows catalogue entry 16.
        Click(1, -2, 2);

        Assert.DoesNotContain(coyote, Catalogue);
        Assert.DoesNotContain(choice, Catalogue);
        // TrimEnd drops a trailing carriage return; the exact comparison keeps "NOT REMOVED" lines
        // out of the count.
        Assert.Equal(2, this.output.ToString().Split('\n').Count(l => l.TrimEnd() == "[Info   :dorrania] REMOVED"));
    }

    [Fact]
    public void AnotherSceneLaysNothingOutAndIgnoresKeysButTheMouseStillWorks()
    {
        // Set after SitAtTable, which names the scene Part1_Cabin, and before any frame runs.
        SceneManager.ActiveSceneName = "Part2_Overworld";

        Frames(15);
        Press(KeyCode.X);
        Assert.Empty(TableCards);
        Assert.Equal(0, this.plugin.extra);

        CardInfo choice = GameObject.Find("SelectableCard").GetComponent<SelectableCard>().Info;
        Click(1, -2, 2);
        Assert.DoesNotContain(choice, Catalogue);
    }

    [Fact]
    public void ZAtTheFirstPageKeepsTheOffsetAtZero()
    {
        Frames(15);

        Press(KeyCode.Z);

        Assert.Equal(0, this.plugin.extra);
    }

    [Fact]
    public void ACategoryChosenOnACompletePageWaitsForTheNextXOrZ()
    {
        Frames(15);

        Press(KeyCode.Alpha1);
        Frames(15);
        Assert.Equal(Page(Catalogue), Table);

        Press(KeyCode.X);
        Frames(15);
        // Only Wolf and Coyote are canine, so Skip(14) leaves nothing and the page is fifteen
        // Squirrels.
        Assert.Equal(Page(Catalogue.FindAll(c => c.IsOfTribe(Tribe.Canine)).Skip(14)), Table);
    }

    [Fact]
    public void TheMiddleButtonRefusesACardNoLongerInTheCatalogue()
    {
        Frames(15);

        // The right click first takes Wolf out of the catalogue, so the middle click then meets a
        // card that is no longer listed.
        Click(1, -4.5f, 6);
        Click(2, -4.5f, 6);

        Assert.Empty(SaveManager.SaveFile.CurrentDeck.Cards);
        Assert.Empty(CardSingleChoicesSequencer.Instance.deckPile.cards);
        Assert.False(File.Exists(SaveManager.SaveFilePath));
    }

    [Fact]
    public void TheRightButtonOnANameThatStandsTwiceLogsNotRemoved()
    {
        // The same Wolf object is listed twice, so its name stands at two places.
        Catalogue.Add(Catalogue[0]);
        Frames(15);

        Click(1, -4.5f, 6);

        Assert.Contains("[Info   :dorrania] NOT REMOVED", this.output.ToString());
        Assert.Contains(Catalogue, c => c.name == "Wolf");
    }

    [Fact]
    public void AClickOnAnEmptySpotChangesNothing()
    {
        Frames(15);

        // No object lies within 1 unit of (20, 20), so each ray hits nothing.
        Click(0, 20, 20);
        Click(1, 20, 20);
        Click(2, 20, 20);

        Assert.Equal(20, Catalogue.Count);
        Assert.All(Catalogue, c => Assert.NotNull(c.metaCategories));
        Assert.Empty(SaveManager.SaveFile.CurrentDeck.Cards);
        Assert.False(File.Exists(SaveManager.SaveFilePath));
    }
}
