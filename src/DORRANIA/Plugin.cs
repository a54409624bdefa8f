/*
 * A BepInEx plugin that, inside the Part1_Cabin scene, lays a page of up to 15 cards from the
 * game's loaded CardInfo list onto the table, placing one card per frame. Number keys 0–9 choose a
 * filter: all cards, a tribe, a trait, one-per-deck cards or learned cards. Z and X clear the
 * table and move the page offset back or forward by 14. The fields i, card, rows, extra and
 * spawnpoint carry the layout from frame to frame. Mouse clicks, handled in any scene, raycast at
 * a card: middle adds it to the deck and saves, left nulls its metaCategories, and right deletes
 * its CardInfo from the shared list.
 */
namespace DORRANIA;

using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using BepInEx.Bootstrap;
using HarmonyLib;
using DiskCardGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static ScriptableObjectLoader<DiskCardGame.CardInfo>;

/// <summary>
/// BepInEx finds this BaseUnityPlugin subclass through the attribute and creates it as a Unity
/// component, so the engine calls Awake and Update; nothing here calls them.
/// </summary>
[BepInPlugin(PluginGuid, PluginName, PluginVersion)]
public class Plugin : BaseUnityPlugin
{
    // for management of spawnpoints
    public Vector3 spawnpoint = new Vector3(-6.5f, 6, 0);
    /// <summary>
    /// Identity rotation used for every spawned card. spawnpoint starts at (-6.5, 6, 0), and Update
    /// adds 2 to x before each placement, so the first card lands at x = -4.5. Z and X restore both
    /// values to these starting numbers.
    /// </summary>
    public Quaternion angle = new Quaternion(0f, 0f, 0f, 1f);

    /// <summary>
    /// i counts the cards in the current row and wraps at 5. rows counts row breaks and is only
    /// ever incremented and reset here.
    /// </summary>
    public int i = 0, rows = 0;

    /// <summary>
    /// Number of cards spawned since the last Z/X reset, from 0 to 15. card + extra is the index
    /// into the chosen list, so this is also the position within the current page.
    /// </summary>
    public int card = 0;

    public bool lightadded = false;

    // for cycling through sets (X/Z)
    public int extra = 0;
    /// <summary>
    /// Latches for X and Z. Each is set on the first frame its key is held and cleared on key-up,
    /// so extra moves by exactly 14 per press however many frames the key stays down.
    /// </summary>
    public bool xpressed = false, zpressed = false;

    /// <summary>
    /// The same one-shot latch for each mouse button.
    /// </summary>
    public bool rightpressed = false, middlepressed = false, leftpressed = false;

    /// <summary>
    /// Set by the number keys in Update. null means the whole allData list; any other value selects
    /// one filtered spawn block. The blocks test it with ==, so at most one of them runs per frame.
    /// </summary>
    public string category = null;

    // when all 15 cards are instantiated on the table because when this was originally written there was no end trigger, only after the need for spawning x cards to let players create their own decks, which is complicated for a single button to do as a cluster of actions
    public static bool allcardssummoned = false;

    /// <summary>
    /// These three constants feed the BepInPlugin attribute; the GUID is how BepInEx identifies the
    /// plugin.
    /// </summary>
    private const string PluginGuid = "talmerel.inscryption.dorrania";
    private const string PluginName = "dorrania";
    private const string PluginVersion = "1.0.0";

    /// <summary>
    /// Static, so it is shared. Awake fills it from base.Logger, and every Log call in Update
    /// relies on that having happened first.
    /// </summary>
    internal static ManualLogSource Log;

    /// <summary>
    /// Runs once per frame. Inside Part1_Cabin it handles Z/X resets and paging, number-key filters
    /// and the one-time light, then places at most one card, so a page of 15 fills over 15 frames.
    /// The three mouse handlers after that block run in every scene. The fields hold all the layout
    /// state between calls.
    /// </summary>
    void Update()
    {
        // Compared on every frame. Leaving the cabin stops spawning and key handling but does not
        // clear the spawned cards or the counters.
        if (SceneLoader.ActiveSceneName == "Part1_Cabin")
        {
            // for cycling through sets
            if (this.card + this.extra <= 0)
            {
                // Pulls a negative page offset back to zero once the page's current index is at or
                // below 0. Example: at extra 0, pressing Z makes extra -14. That frame's card uses
                // index -14, which throws and shows Squirrel. On the next frame card + extra = 1 -
                // 14 = -13, so extra returns to 0.
                this.extra = 0;
            }

            // GetKey is true on every frame the key is held, so this destroy-and-reset repeats for
            // as long as Z stays down. The extra step further on is latched to once per press.
            // extra is not reset here, so the page offset survives the clear.
            if (Input.GetKey(KeyCode.Z))
            {
                Log.LogWarning("destroyed");
                // Spawned cards are tagged "Player" when placed, which is how they are found here.
                // Any other object carrying that tag is destroyed as well. Destroy takes effect at
                // the end of the frame.
                GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");

                foreach (GameObject item in gameObjects)
                {
                    Destroy(item);
                }
            
                // Restores the layout to its start so the next card goes to the first slot of the
                // first row. allcardssummoned must also become false, or the spawn blocks would
                // stay idle.
                spawnpoint = new Vector3(-6.5f, 6, 0);
                angle = new Quaternion(0f, 0f, 0f, 1f);
                this.i = 0;
                this.rows = 0;
                this.card = 0;

                allcardssummoned = false;

                // Logs the reset state at warning level on each frame the key is held.
                Log.LogWarning(this.i);
                Log.LogWarning(this.rows);
                Log.LogWarning(this.card);
                Log.LogWarning(this.extra);
                Log.LogWarning(allcardssummoned);
                Log.LogWarning(spawnpoint);
                Log.LogWarning(angle);
            }


            // Same destroy-and-reset as the Z block. The two keys differ only in the direction
            // they move extra below.
            if (Input.GetKey(KeyCode.X))
            {
                Log.LogWarning("destroyed");
                GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");

                foreach (GameObject item in gameObjects)
                {
                    Destroy(item);
                }
            
                spawnpoint = new Vector3(-6.5f, 6, 0);
                angle = new Quaternion(0f, 0f, 0f, 1f);
                this.i = 0;
                this.rows = 0;
                this.card = 0;

                allcardssummoned = false;

                Log.LogWarning(this.i);
                Log.LogWarning(this.rows);
                Log.LogWarning(this.card);
                Log.LogWarning(this.extra);
                Log.LogWarning(allcardssummoned);
                Log.LogWarning(spawnpoint);
                Log.LogWarning(angle);
            }

            // for resetting cycle
            if (!xpressed)
            {
                if (Input.GetKey(KeyCode.X))
                {
                    // Moves the page forward 14 entries while a page holds 15 cards, so
                    // consecutive pages share one card: extra 0 shows indices 0–14, and extra 14
                    // shows 14–28. There is no upper bound; indices past the end of the list throw
                    // and fall back to Squirrel.
                    this.extra += 14;

                    xpressed = true;
                }
            }

            if (!zpressed)
            {
                if (Input.GetKey(KeyCode.Z))
                {
                    // Moves the page back 14. A result below zero is brought back to 0 by the
                    // clamp at the top of the cabin block.
                    this.extra -= 14;

                    zpressed = true;
                }
            }

            // Clearing on key-up re-arms the latch for the next press.
            if (xpressed)
            {
                if (Input.GetKeyUp(KeyCode.X))
                {
                    xpressed = false;
                }
            }

            // hotkeys for specific lists of cards
            if (Input.GetKeyUp(KeyCode.Alpha0))
            {
                // The number keys act on release (GetKeyUp). Changing the category resets nothing.
                // If a page is still filling, the next card takes index card + extra in the newly
                // chosen list. If all 15 are already down, nothing new appears until Z or X is
                // pressed.
                category = null;
            }

            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                category = "Canine";
            }

            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                category = "Bird";
            }

            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                category = "Hooved";
            }

            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                category = "Reptile";
            }

            if (Input.GetKeyUp(KeyCode.Alpha5))
            {
                category = "Unique";
            }

            if (Input.GetKeyUp(KeyCode.Alpha6))
            {
                category = "Ant";
            }

            if (Input.GetKeyUp(KeyCode.Alpha7))
            {
                category = "Terrain";
            }

            if (Input.GetKeyUp(KeyCode.Alpha8))
            {
                category = "Deathcard";
            }

            if (Input.GetKeyUp(KeyCode.Alpha9))
            {
                category = "Learned";
            }


            // Z's latch is re-armed here, after the number keys. Since it only reacts to key-up,
            // its place in the frame does not change behaviour.
            if (zpressed)
            {
                if (Input.GetKeyUp(KeyCode.Z))
                {
                    zpressed = false;
                }
            }

            // add a light to the player once, this player is dark lol
            if (!lightadded)
            {
                // lightadded limits this to one Light per plugin instance. Without it, a new
                // component would be added every frame.
                GameObject.Find("FirstPersonController").AddComponent<Light>();
                // Find is called twice and expects FirstPersonController to exist in this scene. A
                // Directional light lights by direction, not by distance from the object it sits
                // on.
                GameObject.Find("FirstPersonController").GetComponent<Light>().type = LightType.Directional;

                lightadded = true;
            }

            // special cases because working with this game is like working with a wild gorilla with OCD - you can't force it to be neat so you only have but so many options
            if (category == null)
            {
                // allcardssummoned is the stop condition. Once it is true, no card spawns until Z
                // or X clears it.
                if (!allcardssummoned)
                {
                    // Because allcardssummoned is set when card reaches 15, card does not go past
                    // 15 through these blocks.
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        // Advances one column before placing. Trace: slots 1–5 land at x = -4.5,
                        // -2.5, -0.5, 1.5, 3.5. The sixth first reaches 5.5, and the wrap below
                        // moves it back to -4.5 on the next row.
                        spawnpoint.x += 2;

                        // i counts the cards already placed in this row. At 5 the row is full, so
                        // y rises by 2 and x steps back 10 to the first column. Fifteen cards give
                        // rows at y = 6, 8 and 10.
                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        // Loads the PlayableCard prefab from Resources on every spawn and places
                        // it at the computed slot with the shared rotation.
                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        // The clone is named "test" and then fetched again by that name. It must
                        // be renamed to "Card" below before the next spawn; otherwise this lookup
                        // could return an earlier clone still named "test".
                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // Indexes card + extra into the unfiltered list. A null or destroyed
                            // entry fails the test, because the second operand uses
                            // UnityEngine.Object's bool conversion, and the prefab keeps its own
                            // card data. A negative or too-large index throws and lands in the
                            // catch.
                            if (ScriptableObjectLoader<CardInfo>.allData[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            // Any exception from the lookup, usually an index below zero or past
                            // the end of the list, gives the slot the card named Squirrel, found
                            // by name. Every slot on the page is therefore still filled.
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        // Renaming frees the name "test" for the next spawn's lookup. The "Player"
                        // tag is what Z and X search for when clearing the table.
                        newcard.name = "Card";
                        newcard.tag = "Player";
                        // Both counters advance only after a card is placed: i drives the row
                        // wrap, and card drives the index.
                        i++;
                        this.card++;

                        // Fifteen cards fill three rows of five. Setting the flag stops spawning
                        // until Z or X resets it.
                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Canine")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // Same layout as the unfiltered case, but card + extra indexes the
                            // list of Canine-tribe cards. FindAll builds a fresh filtered list for
                            // each of its four uses, so removals from allData show up at once. An
                            // index past the filtered list's end falls back to Squirrel.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Canine))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Canine))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Canine))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Canine))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Bird")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // Filters on the Bird tribe; indexing and the Squirrel fallback work
                            // as in the Canine block.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Bird))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Bird))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Bird))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Bird))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Hooved")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // Filters on the Hooved tribe; indexing and the fallback work as in
                            // the Canine block.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Hooved))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Hooved))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Hooved))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Hooved))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Reptile")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // Filters on the Reptile tribe; indexing and the fallback work as in
                            // the Canine block.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Reptile))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Reptile))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Reptile))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.IsOfTribe(DiskCardGame.Tribe.Reptile))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Unique")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // "Unique" selects cards whose onePerDeck flag is set, not a tribe.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.onePerDeck)[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.onePerDeck)[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.onePerDeck)[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.onePerDeck)[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Ant")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // "Ant" selects cards carrying the Ant trait.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Ant))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Ant))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Ant))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Ant))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Terrain")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // "Terrain" selects cards carrying the Terrain trait.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Terrain))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Terrain))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Terrain))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Terrain))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Deathcard")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // "Deathcard" selects cards carrying the Uncuttable trait.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Uncuttable))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Uncuttable))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Uncuttable))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => x.HasTrait(DiskCardGame.Trait.Uncuttable))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }

            if (category == "Learned")
            {
                if (!allcardssummoned)
                {
                    if (!(this.card > 15))
                    {
                        spawnpoint.y += 0;
                        spawnpoint.x += 2;

                        if (i == 5)
                        {
                            spawnpoint.y +=  2f;
                            spawnpoint.x += -10f;
                            i = 0;
                            this.rows++;
                        }

                        var clone = Instantiate((GameObject)Resources.Load("prefabs/cards/PlayableCard"), spawnpoint, angle);
                        clone.name = "test";

                        var newcard = GameObject.Find("test");
                        try 
                        {
                            // "Learned" keeps the cards for which ProgressionData.LearnedCard
                            // returns true, so its contents follow that check's result at the
                            // moment of each lookup.
                            if (ScriptableObjectLoader<CardInfo>.allData.FindAll(x => ProgressionData.LearnedCard(x))[this.card+this.extra] != null && ScriptableObjectLoader<CardInfo>.allData.FindAll(x => ProgressionData.LearnedCard(x))[this.card+this.extra])
                            {
                                newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.FindAll(x => ProgressionData.LearnedCard(x))[this.card+this.extra];     
                                newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.FindAll(x => ProgressionData.LearnedCard(x))[this.card+this.extra]);
                            }
                        }
                        catch 
                        {
                            newcard.GetComponent<PlayableCard>().Info = ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel");          
                            newcard.GetComponent<PlayableCard>().renderInfo = new CardRenderInfo(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == "Squirrel"));
                        }

                        newcard.name = "Card";
                        newcard.tag = "Player";
                        i++;
                        this.card++;

                        if (this.card == 15)
                        {
                            allcardssummoned = true;
                        }
                    }
                }
            }
        }


        // put card in deck
        if (middlepressed)
        {
            // Re-arms the middle-button latch on release so the next press acts again.
            if (Input.GetMouseButtonUp(2))
            {
                middlepressed = false;
            }
        }

        // following up on not only the above but their moms too
        if (Input.GetMouseButton(2))
        {
            // GetMouseButton is true on every frame the button is held; the latch makes one press
            // add one card.
            if (!middlepressed)
            {
                middlepressed = true;
           
                RaycastHit hit;
                // Casts a ray from the main camera through the cursor position and takes the
                // nearest collider hit. This needs a camera tagged as main.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    Log.LogInfo(hit.transform);
                    Log.LogInfo(hit);
                    // The PlayableCard has to be on the object that hit.transform refers to for
                    // the click to count.
                    if (hit.transform.GetComponent<PlayableCard>())
                    {
                        Log.LogInfo("card is hit");

                        string cardname = hit.transform.GetComponent<PlayableCard>().Info.name;
                        Log.LogInfo(cardname);

                        // Only a card whose name still exists in allData is added. A card whose
                        // CardInfo was deleted with the right button can no longer be added.
                        if (ScriptableObjectLoader<CardInfo>.allData.Exists(info => info.name == cardname))
                        {
                            Log.LogInfo("added to deck");
                            // The card object goes onto the sequencer's deck pile, and its
                            // CardInfo is added to the save file's current deck. The save is then
                            // written immediately, so the addition reaches the file.
                            CardSingleChoicesSequencer.Instance.deckPile.AddToPile(hit.transform);
                            SaveManager.SaveFile.CurrentDeck.AddCard(hit.transform.GetComponent<PlayableCard>().Info);
                            SaveManager.SaveToFile(true);
                        }
                    }
                }
            }
        }

        // take card out of the card pools
        if (leftpressed)
        {
            if (Input.GetMouseButtonUp(0))
            {
                leftpressed = false;
            }
        }

        // following up on not only the above but their moms too
        if (Input.GetMouseButton(0))
        {
            // Same one-action-per-press latch as the middle button.
            if (!leftpressed)
            {
                leftpressed = true;
           
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    Log.LogInfo(hit.transform);
                    Log.LogInfo(hit);
                    if (hit.transform.GetComponent<PlayableCard>())
                    {
                        Log.LogInfo("card is hit");

                        string cardname = hit.transform.GetComponent<PlayableCard>().Info.name;
                        Log.LogInfo(cardname);

                        if (ScriptableObjectLoader<CardInfo>.allData.Exists(info => info.name == cardname))
                        {
                            Log.LogInfo("removed from pool");
                            // Find returns the first entry with that name. Its metaCategories is
                            // set to null on the shared CardInfo object, so every holder of that
                            // object sees the change. The card stays in allData and on the table.
                            ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == cardname).metaCategories = null;
                        }
                    }
                }
            }
        }

        // poof card BACKUP, if you ever need
        if (rightpressed)
        {
            if (Input.GetMouseButtonUp(1))
            {
                rightpressed = false;
            }
        }

        // following up on not only the above but their moms too
        if (Input.GetMouseButton(1))
        {
            // Same one-action-per-press latch as the other buttons.
            if (!rightpressed)
            {
                rightpressed = true;
           
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    Log.LogInfo(hit.transform);
                    Log.LogInfo(hit);
                    if (hit.transform.GetComponent<PlayableCard>())
                    {
                        Log.LogInfo("card is hit");

                        string cardname = hit.transform.GetComponent<PlayableCard>().Info.name;
                        Log.LogInfo(cardname);

                        if (ScriptableObjectLoader<CardInfo>.allData.Exists(info => info.name == cardname))
                        {
                            // Removes the first CardInfo with that name from allData. Later
                            // entries shift down one place, so the spawn blocks' next card + extra
                            // index points one entry further along the list than before.
                            ScriptableObjectLoader<CardInfo>.allData.Remove(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == cardname));
                        }

                        // Searches by name again after the removal. "NOT REMOVED" is logged when
                        // another entry with the same name remains; "REMOVED" means Find returned
                        // null and the list holds no null entry.
                        if (ScriptableObjectLoader<CardInfo>.allData.Contains(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == cardname)))
                        {
                            Log.LogInfo("NOT REMOVED");
                        }
                        else
                        {
                            Log.LogInfo("REMOVED");
                        }
                    }
                    // A hit on an object with a SelectableCard is handled the same way. If the
                    // object also carries a PlayableCard, both branches run, and up to two entries
                    // with that name are removed.
                    if (hit.transform.GetComponent<SelectableCard>())
                    {
                        Log.LogInfo("card is hit");

                        string cardname = hit.transform.GetComponent<SelectableCard>().Info.name;
                        Log.LogInfo(cardname);

                        if (ScriptableObjectLoader<CardInfo>.allData.Exists(info => info.name == cardname))
                        {
                            ScriptableObjectLoader<CardInfo>.allData.Remove(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == cardname));
                        }

                        if (ScriptableObjectLoader<CardInfo>.allData.Contains(ScriptableObjectLoader<CardInfo>.allData.Find(info => info.name == cardname)))
                        {
                            Log.LogInfo("NOT REMOVED");
                        }
                        else
                        {
                            Log.LogInfo("REMOVED");
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Unity calls Awake before the first Update, so Log is set before Update writes to it.
    /// </summary>
    private void Awake()
    {
        Log = base.Logger;
    }
}
