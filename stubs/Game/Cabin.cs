// Stand-in for the game's cabin scene: what the game sets up when the player sits at the cabin's
// table. Used by the host and by the tests.
namespace DiskCardGame
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Rebuilds the static world anew: empties the scene and input, names the scene Part1_Cabin,
    /// puts the player and a tagged main camera at z = -10, fills a 20-card catalogue, the learned
    /// names and a fresh save, registers a PlayableCard prefab taken back out of the scene so no
    /// search, ray or frame reaches it, and adds the sequencer, its deck pile at (6, 2) and choice
    /// cards at x = -2, 0, 2 showing catalogue entries 16 to 18.
    /// </summary>
    public static class Cabin
    {
        /// <summary>
        /// Starts the scene anew: the player, the main camera, the card prefab, the sequencer with
        /// its deck pile and three choice cards, an empty deck, a few learned cards and the catalogue.
        /// </summary>
        public static void SitAtTable()
        {
            GameObject.scene = new List<GameObject>();
            Input.keys = new HashSet<KeyCode>();
            Input.keysBefore = new HashSet<KeyCode>();
            Input.buttons = new HashSet<int>();
            Input.buttonsBefore = new HashSet<int>();
            SceneManager.ActiveSceneName = "Part1_Cabin";

            new GameObject("FirstPersonController").transform.position = new Vector3(0, 0, -10);
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();

            ScriptableObjectLoader<CardInfo>.allData = new List<CardInfo>
            {
                new CardInfo { name = "Wolf", tribes = { Tribe.Canine }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Coyote", tribes = { Tribe.Canine }, metaCategories = { CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer } },
                new CardInfo { name = "Raven", tribes = { Tribe.Bird }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Sparrow", tribes = { Tribe.Bird }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Elk", tribes = { Tribe.Hooved }, metaCategories = { CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer } },
                new CardInfo { name = "Moose", tribes = { Tribe.Hooved }, onePerDeck = true, metaCategories = { CardMetaCategory.Rare } },
                new CardInfo { name = "Adder", tribes = { Tribe.Reptile }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Turtle", tribes = { Tribe.Reptile }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Ant", traits = { Trait.Ant }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Red Ant", traits = { Trait.Ant }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Sponge", traits = { Trait.Terrain }, metaCategories = { CardMetaCategory.TraderOffer } },
                new CardInfo { name = "Coral", traits = { Trait.Terrain }, metaCategories = { CardMetaCategory.TraderOffer } },
                new CardInfo { name = "Badger", traits = { Trait.Uncuttable }, metaCategories = { CardMetaCategory.Rare } },
                new CardInfo { name = "Mole", traits = { Trait.Uncuttable }, metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Squirrel", metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Bear", onePerDeck = true, metaCategories = { CardMetaCategory.Rare } },
                new CardInfo { name = "Rabbit", metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Stoat", metaCategories = { CardMetaCategory.ChoiceNode } },
                new CardInfo { name = "Owl", tribes = { Tribe.Bird }, metaCategories = { CardMetaCategory.Rare } },
                new CardInfo { name = "Frog", metaCategories = { CardMetaCategory.ChoiceNode } },
            };
            ProgressionData.learnedCards = new List<string> { "Wolf", "Raven", "Stoat" };
            SaveManager.SaveFile = new SaveFile();

            var prefab = new GameObject("PlayableCard");
            prefab.AddComponent<PlayableCard>();
            GameObject.scene.Remove(prefab);
            Resources.registered["prefabs/cards/PlayableCard"] = prefab;

            var sequencer = new GameObject("CardSingleChoicesSequencer").AddComponent<CardSingleChoicesSequencer>();
            var pile = new GameObject("DeckPile");
            pile.transform.position = new Vector3(6, 2, 0);
            sequencer.deckPile = pile.AddComponent<CardPile>();
            CardSingleChoicesSequencer.Instance = sequencer;

            foreach (int slot in new[] { 0, 1, 2 })
            {
                var choice = new GameObject("SelectableCard");
                choice.transform.position = new Vector3(2 * slot - 2, 2, 0);
                choice.AddComponent<SelectableCard>().Info = ScriptableObjectLoader<CardInfo>.allData[16 + slot];
            }
        }
    }
}
