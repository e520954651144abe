/*
 * Exercises the story flow on scenes built by TestScene.New: each test resets the engine and game
 * statics, starts and ends the "Introduction" conversation through StoryManager.Instance, advances
 * time with ExampleScene.Run or Scene.Step, and then checks shared static state such as
 * PlayerMovementController.movementMode and StoryManager.DAO. Because that state is static, each
 * test relies on TestScene.New running first and on test parallelization being disabled in
 * TestScene.cs.
 */
using System;
using APoM;
using UnityEngine;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// Reads the static movement mode on every access, so each assertion sees the value left by the
    /// call just before it rather than one captured earlier.
    /// </summary>
    private static PlayerMovementController.MovementMode Mode { get { return PlayerMovementController.movementMode; } }

    [Fact]
    public void ConversationTurnsSpeakersToEachOtherAndLocksControlsUntilItEnds()
    {
        ExampleScene scene = TestScene.New(true);
        // With the guide 5 units along +x, the expected yaws are 90 degrees for the player and 270
        // for the guide, meaning the two face each other along the x axis.
        scene.guide.transform.position = new Vector3(5f, 0f, 0f);
        StoryManager.Instance.StartConversation("Introduction");
        // Advances 0.6 simulated seconds before any check, giving both speakers time to finish
        // turning toward each other.
        ExampleScene.Run(0.6f);

        Assert.True(scene.guide.IsTalking);
        Assert.True(scene.playerAnimator.GetBool("isTalking"));
        Assert.Equal(PlayerMovementController.MovementMode.Locked, Mode);
        // The third argument is decimal precision, so the yaws must match to two places.
        Assert.Equal(90f, TestScene.Yaw(scene.player), 2);
        Assert.Equal(270f, TestScene.Yaw(scene.guide), 2);

        StoryManager.Instance.EndConversation();
        Assert.False(scene.guide.IsTalking);
        Assert.False(scene.playerAnimator.GetBool("isTalking"));
        // Ending the conversation hands controls back in Hold, the same mode TestScene.New starts
        // from.
        Assert.Equal(PlayerMovementController.MovementMode.Hold, Mode);
    }

    [Fact]
    public void WalkingGuideKeepsItsHeadingAndToolUseKeepsControlsLocked()
    {
        ExampleScene scene = TestScene.New(true);
        scene.guide.transform.position = new Vector3(5f, 0f, 0f);
        // A walking guide and a tool in use are both set before the conversation; afterwards the
        // player is expected to keep yaw 0 and controls to stay Locked because the Net is still in
        // use.
        scene.guide.IsWalking = true;
        scene.player.UseTool(ItemType.Net);
        StoryManager.Instance.StartConversation("Introduction");
        ExampleScene.Run(0.6f);
        StoryManager.Instance.EndConversation();

        Assert.Equal(0f, TestScene.Yaw(scene.player), 2);
        Assert.Equal(PlayerMovementController.MovementMode.Locked, Mode);
    }

    [Fact]
    public void EndOfIntroductionWalksHomeThenSetsArrivedAtHutOnce()
    {
        // With the intro incomplete, ending the Introduction conversation is expected to mark it
        // complete and set the guide walking home.
        ExampleScene scene = TestScene.New(false);
        StoryManager.Instance.StartConversation("Introduction");
        StoryManager.Instance.EndConversation();

        Assert.True(StoryManager.DAO.isIntroComplete);
        Assert.True(scene.guide.IsWalking);
        // Reaching only the first waypoint of the home track must not set $arrivedAtHut; reaching
        // HomeWP sets it to the string "1" and stops the walk.
        scene.Walk(new[] { scene.waypoints.FromLandingZoneToHomeTrack[0] });
        Assert.False(StoryManager.DAO.variables.ContainsKey("$arrivedAtHut"));
        scene.Walk(new[] { scene.waypoints.HomeWP });
        Assert.Equal("1", StoryManager.DAO.variables["$arrivedAtHut"]);
        Assert.False(scene.guide.IsWalking);

        // Clearing the variables and ending a conversation again checks the arrival is not
        // repeated: the guide stays still and no variable comes back.
        StoryManager.DAO.variables.Clear();
        StoryManager.Instance.EndConversation();
        ExampleScene.Run(0.1f);
        Assert.False(scene.guide.IsWalking);
        Assert.Empty(StoryManager.DAO.variables);
    }

    [Fact]
    public void CheatsGrantEverythingWhenTheIntroductionEnds()
    {
        ExampleScene scene = TestScene.New(false);
        // Two fireflies exist before the first Step so ForceAllFireflies has something to act on;
        // AllFireflies is expected to be empty at the end.
        new GameObject("Firefly A").AddComponent<Firefly>();
        new GameObject("Firefly B").AddComponent<Firefly>();
        Scene.Step();
        // The cheat flags are switched on only after that Step, so the grants checked below are
        // expected to come from ending the Introduction.
        Cheats.ForceAllStories = Cheats.ForceAllCrystals = Cheats.ForceAllFireflies = Cheats.ForceTools = Cheats.ForceMapPins = true;
        StoryManager.Instance.StartConversation("Introduction");
        StoryManager.Instance.EndConversation();
        Scene.Step();

        PoolDAO pool = ApplicationManager.Instance.PlayerSessionDAO.Pool;
        Assert.True(StoryManager.DAO.unlockedStories.SetEquals(ApplicationManager.Instance.StoryDAO.Stories.Keys));
        // Indices 0 to 5 give six rocks and six crystals; the inventory must hold all four tools
        // and the map exactly three named pins.
        Assert.True(pool.CollectedRocks.SetEquals(new[] { 0, 1, 2, 3, 4, 5 }));
        Assert.True(pool.PlacedCrystals.SetEquals(new[] { 0, 1, 2, 3, 4, 5 }));
        Assert.True(pool.ForceAllPlayed);
        Assert.Empty(Firefly.AllFireflies);
        Assert.True(StoryManager.Instance.Inventory.SetEquals(new[] { ItemType.Candle, ItemType.Net, ItemType.Hammer, ItemType.FishingRod }));
        Assert.True(ApplicationManager.Instance.PlayerSessionDAO.Map.discoveredPins.SetEquals(new[] { "Cave", "Guide's Hut", "Rockpool" }));
    }

    [Fact]
    public void LoadedGameStartsTheGuideAtHomeWithoutTheIntro()
    {
        // A scene built with the intro complete acts as a loaded game: after one second the guide
        // stands at HomeWP, $arrivedAtHut is "1", the HUD is active and the greeting flag is off.
        ExampleScene scene = TestScene.New(true);
        ExampleScene.Run(1f);

        Assert.Equal(scene.waypoints.HomeWP.position, scene.guide.transform.position);
        Assert.Equal("1", StoryManager.DAO.variables["$arrivedAtHut"]);
        Assert.True(scene.hud.gameObject.activeSelf);
        Assert.False(scene.guideAnimator.GetBool("greeting"));

        // A new game expects the guide at (4, 0, 6) and no $arrivedAtHut; the returned scene is
        // discarded, so the guide is found through CharacterLookup.
        TestScene.New(false);
        Assert.Equal(new Vector3(4f, 0f, 6f), CharacterLookup.Instance.Guide.transform.position);
        Assert.False(StoryManager.DAO.variables.ContainsKey("$arrivedAtHut"));
    }

    [Fact]
    public void StoriesFileLineWithoutSpeakerIsRefused()
    {
        // Stories text is parsed as [Name] headings followed by "Speaker: text" lines, and a
        // trailing blank line is accepted; a line without a speaker, or one before any heading,
        // throws FormatException.
        Assert.Equal("Guide", new StoryDAO("[A]\nGuide: Hello\n\n").Stories["A"][0].Character);
        Assert.Throws<FormatException>(() => new StoryDAO("[A]\nno speaker here"));
        Assert.Throws<FormatException>(() => new StoryDAO("Guide: before any heading"));
    }
}
