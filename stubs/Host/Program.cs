// Stand-in for the game and its mod loader: sets the cabin up, loads the plug-in from DORRANIA.dll
// through the chainloader and runs frames from the commands typed on standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Bootstrap;
using DiskCardGame;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each input line is one command: "key NAME [n]" holds a key n frames (1 by default) and then runs
// a released frame, "click B X Y" holds a button for one frame and then releases it, "frames N"
// idles, "scene" renames the scene, and "show" prints the state.
Cabin.SitAtTable();
Chainloader.Load(Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "DORRANIA.dll")));

KeyCode[] noKeys = { };
int[] noButtons = { };
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case "key":
            KeyCode key = Enum.Parse<KeyCode>(words[1]);
            for (int n = words.Length > 2 ? int.Parse(words[2]) : 1; n > 0; n--)
            {
                Frame.Run(new[] { key }, noButtons, Input.mousePosition);
            }
            Frame.Run(noKeys, noButtons, Input.mousePosition);
            break;
        case "click":
            var point = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
            Frame.Run(noKeys, new[] { int.Parse(words[1]) }, point);
            Frame.Run(noKeys, noButtons, point);
            break;
        case "frames":
            for (int n = int.Parse(words[1]); n > 0; n--)
            {
                Frame.Run(noKeys, noButtons, Input.mousePosition);
            }
            break;
        case "scene":
            SceneManager.ActiveSceneName = words[1];
            break;
        case "show":
            foreach (GameObject card in GameObject.FindGameObjectsWithTag("Player"))
            {
                Console.WriteLine($"table {card.transform.position} {card.GetComponent<PlayableCard>().Info?.name}");
            }
            Console.WriteLine($"deck: {string.Join(", ", SaveManager.SaveFile.CurrentDeck.Cards.Select(c => c.name))}");
            Console.WriteLine($"deck pile: {CardSingleChoicesSequencer.Instance.deckPile.cards.Count} cards");
            foreach (CardInfo info in ScriptableObjectLoader<CardInfo>.allData)
            {
                Console.WriteLine($"catalogue {info.name}: {(info.metaCategories is { Count: > 0 } ? string.Join(", ", info.metaCategories) : "none")}");
            }
            break;
        default:
            Console.WriteLine($"not a known command: {line}");
            break;
    }
}
