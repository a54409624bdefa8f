// Stand-in for the card game: its card catalogue, the cards on the table, what the save has
// learned, the deck pile, the deck and the save file, with only the members that are called.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Every loaded object of type T; for CardInfo, the card catalogue.
/// </summary>
public static class ScriptableObjectLoader<T>
{
    public static List<T> allData = new List<T>();
}

public static class SceneLoader
{
    public static string ActiveSceneName => SceneManager.ActiveSceneName;
}

namespace DiskCardGame
{
    using System.IO;
    using System.Linq;
    using UnityEngine;

    public enum Tribe
    {
        Canine,
        Bird,
        Hooved,
        Reptile
    }

    public enum Trait
    {
        Ant,
        Terrain,
        Uncuttable
    }

    public enum CardMetaCategory
    {
        ChoiceNode,
        TraderOffer,
        Rare
    }

    public class CardInfo : ScriptableObject
    {
        public List<Tribe> tribes = new List<Tribe>();

        public List<Trait> traits = new List<Trait>();

        public List<CardMetaCategory> metaCategories = new List<CardMetaCategory>();

        public bool onePerDeck;

        public bool IsOfTribe(Tribe tribe)
        {
            return this.tribes.Contains(tribe);
        }

        public bool HasTrait(Trait trait)
        {
            return this.traits.Contains(trait);
        }
    }

    public class CardRenderInfo
    {
        /// <summary>
        /// The card this renders.
        /// </summary>
        public CardInfo baseInfo;

        public CardRenderInfo(CardInfo baseInfo)
        {
            this.baseInfo = baseInfo;
        }
    }

    public class PlayableCard : MonoBehaviour
    {
        public CardInfo Info { get; set; }

        public CardRenderInfo renderInfo;
    }

    public class SelectableCard : MonoBehaviour
    {
        public CardInfo Info { get; set; }
    }

    public static class ProgressionData
    {
        /// <summary>
        /// The names of the cards that the save has learned.
        /// </summary>
        public static List<string> learnedCards = new List<string>();

        public static bool LearnedCard(CardInfo card)
        {
            return learnedCards.Contains(card.name);
        }
    }

    public class CardPile : MonoBehaviour
    {
        public List<Transform> cards = new List<Transform>();

        /// <summary>
        /// Keeps the card and moves it onto the pile.
        /// </summary>
        public void AddToPile(Transform card)
        {
            this.cards.Add(card);
            card.position = this.transform.position;
        }
    }

    public class CardSingleChoicesSequencer : MonoBehaviour
    {
        public static CardSingleChoicesSequencer Instance;

        public CardPile deckPile;
    }

    public class DeckInfo
    {
        public List<CardInfo> Cards = new List<CardInfo>();

        public void AddCard(CardInfo card)
        {
            this.Cards.Add(card);
        }
    }

    public class SaveFile
    {
        public DeckInfo CurrentDeck = new DeckInfo();
    }

    public static class SaveManager
    {
        public static SaveFile SaveFile = new SaveFile();

        public static string SaveFilePath = "SaveFile.txt";

        /// <summary>
        /// Writes the deck's card names, one a line, to the save file.
        /// </summary>
        public static void SaveToFile(bool saveActiveScene)
        {
            File.WriteAllLines(SaveFilePath, SaveFile.CurrentDeck.Cards.Select(c => c.name));
        }
    }
}
