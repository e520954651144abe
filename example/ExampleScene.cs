/*
 * Builds in code the objects and field values that the game's scripts expect from a scene, then
 * drives them the way Unity's frame loop, physics, animator and input would. Build sets every
 * field before any step, private ones through SetSerialized, because Awake methods such as
 * ApplicationManager's read them at once. The other methods are called between steps: Run and
 * RunPlayer advance time in 0.02 s frames, Land, ArriveAt and ExitState deliver the engine's
 * callbacks, and Touch aims and presses the mouse through the camera. All of them share the static
 * Screen, Input and singleton Instance values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using APoM;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game's scripts: builds the scene's objects as the scene file would,
/// and sends what Unity's physics and animator would.
/// </summary>
public class ExampleScene
{
    public Camera camera;
    public GameHud hud;
    public Player player;
    public Animator playerAnimator;
    public Rigidbody body;
    public CapsuleCollider capsule;
    public AudioSource audio;
    public PhysicMaterial zeroFriction = new PhysicMaterial { name = "zero friction" };
    public PhysicMaterial maxFriction = new PhysicMaterial { name = "max friction" };
    public Oracle guide;
    public Animator guideAnimator;
    public OracleWaypointManager waypoints;
    public Transform walkToPlayerWP;
    public Collider jetty;
    public Collider terrain;
    public Interaction element;

    /// <summary>Builds the scene; its components wake at the first step.</summary>
    public static ExampleScene Build()
    {
        ExampleScene scene = new ExampleScene();
        // The camera maths in Camera reads these sizes, so they are set before any touch is
        // converted.
        Screen.width = 1024;
        Screen.height = 768;

        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0f, 10f, 0f);
        scene.camera = cameraObject.AddComponent<Camera>();
        // Ten world units span half of the 768-pixel height, so one pixel is 10 / 384, about 0.026
        // m.
        scene.camera.orthographicSize = 10f;

        // Read before the first step, because ApplicationManager's Awake parses this text at once,
        // and StoryDAO throws a FormatException on any line that is neither a heading nor
        // "Character: text".
        string stories = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Stories.txt"));
        new GameObject("ApplicationManager").AddComponent<ApplicationManager>()._storiesFile = new TextAsset(stories);
        new GameObject("StoryManager").AddComponent<StoryManager>();
        scene.hud = new GameObject("GameHud").AddComponent<GameHud>();

        GameObject playerObject = new GameObject("Player") { tag = "Player" };
        scene.body = playerObject.AddComponent<Rigidbody>();
        scene.capsule = playerObject.AddComponent<CapsuleCollider>();
        scene.playerAnimator = playerObject.AddComponent<Animator>();
        scene.audio = playerObject.AddComponent<AudioSource>();
        ThirdPersonCharacter character = playerObject.AddComponent<ThirdPersonCharacter>();
        // These fields are not public, so they are set by reflection; the capsule's material that
        // Program prints is compared against these two names.
        SetSerialized(character, "m_zeroFrictionMat", scene.zeroFriction);
        SetSerialized(character, "m_maxFrictionMat", scene.maxFriction);
        scene.player = playerObject.AddComponent<Player>();
        playerObject.AddComponent<ThirdPersonUserControl>();
        scene.player._candle = Tool("Candle");
        scene.player._hammer = Tool("Hammer");
        scene.player._map = Tool("Map");
        scene.player._net = Tool("Net");
        scene.player._fishingRod = Tool("FishingRod");
        scene.player._notebook = Tool("Notebook");
        scene.player._questLog = Tool("QuestLog");
        FootstepAudioManager footsteps = playerObject.AddComponent<FootstepAudioManager>();
        footsteps._thirdPersonCharacter = character;
        footsteps._footstepWoodAudioClip = new AudioClip { name = "wood step" };
        footsteps._footstepStoneAudioClip = new AudioClip { name = "stone step" };
        // The indexes 0 and 1 match the two alphamap layers painted below, grass then sand.
        footsteps._terrainTextureInfoList.Add(new FootstepAudioManager.TerrainTextureInfo { indexArray = new[] { 0 }, audioClip = new AudioClip { name = "grass step" } });
        footsteps._terrainTextureInfoList.Add(new FootstepAudioManager.TerrainTextureInfo { indexArray = new[] { 1 }, audioClip = new AudioClip { name = "sand step" } });
        footsteps._randomPitchRange = new Vector2(0.9f, 1.1f);

        scene.waypoints = new GameObject("OracleWaypointManager").AddComponent<OracleWaypointManager>();
        scene.waypoints._introWP = Waypoint("IntroWP", new Vector3(4f, 0f, 6f), 210f);
        scene.waypoints._homeWP = Waypoint("HomeWP", new Vector3(-6f, 0f, 12f), 90f);
        // The track ends on the same transform as _homeWP, so walking it leaves the guide on the
        // home waypoint.
        scene.waypoints._fromLandingZoneToHomeTrack = new[] { Waypoint("PathWP", new Vector3(-4f, 0f, 4f), 0f), scene.waypoints._homeWP };
        scene.walkToPlayerWP = Waypoint("WalkToPlayerWP", new Vector3(1.5f, 0f, 2f), 0f);

        GameObject guideObject = new GameObject("Guide");
        scene.guideAnimator = guideObject.AddComponent<Animator>();
        scene.guide = guideObject.AddComponent<Oracle>();
        SetSerialized(scene.guide, "_Name", "Guide");
        scene.guide._oracleWaypointManager = scene.waypoints;

        CharacterLookup lookup = new GameObject("CharacterLookup").AddComponent<CharacterLookup>();
        lookup._player = scene.player;
        lookup._guide = scene.guide;
        new GameObject("OracleIntroAnimation").AddComponent<OracleIntroAnimation>()._walkToPlayerWP = scene.walkToPlayerWP;

        scene.jetty = Ground("Jetty", FootstepSurface.footstep_surface_type.FOOTSTEP_SURFACE_WOOD);
        scene.terrain = Ground("Terrain", FootstepSurface.footstep_surface_type.FOOTSTEP_SURFACE_TERRAIN);
        scene.terrain.transform.position = new Vector3(-10f, 0f, -10f);
        Terrain terrain = scene.terrain.gameObject.AddComponent<Terrain>();
        // At 20 m wide from x = -10, the 2-cell alphamap splits at world x = 0: x = 3 gives (3 +
        // 10) / 20 * 2 = 1.3, cell 1, sand.
        terrain.terrainData = new TerrainData { size = new Vector3(20f, 5f, 20f) };
        // Grass (layer 0) on the west half, sand (layer 1) on the east half.
        terrain.terrainData.SetAlphamaps(0, 0, new float[,,] { { { 1f, 0f }, { 0.2f, 0.8f } }, { { 1f, 0f }, { 0.2f, 0.8f } } });

        // Tapping finds the element through this layer, so the name must exist in the layer list.
        GameObject elementObject = new GameObject("Net Spot") { layer = LayerMask.NameToLayer("InteractiveElement") };
        elementObject.transform.position = new Vector3(-5f, 0f, 0f);
        elementObject.AddComponent<Collider>().radius = 1f;
        scene.element = elementObject.AddComponent<Interaction>();
        // Interaction.Valid is true only while Net is in StoryManager's inventory, which Program
        // adds before tapping.
        scene.element._tool = ItemType.Net;
        return scene;
    }

    /// <summary>Steps frames of 0.02 s for the given time.</summary>
    public static void Run(float seconds)
    {
        // The 0.001 margin absorbs float drift in the summed 0.02 steps: Run(1.5f) gives 75
        // frames, not 76, Run(0.6f) 30 and Run(4f) 200.
        for (float time = 0f; time < seconds - 0.001f; time += 0.02f)
        {
            Scene.Step(0.02f);
        }
    }

    /// <summary>
    /// Steps while the player's walk clip plays: its root motion is 2 m/s times ForwardVelocity,
    /// and the body moves by the velocity that the character gives it.
    /// </summary>
    public void RunPlayer(float seconds)
    {
        for (float time = 0f; time < seconds - 0.001f; time += 0.02f)
        {
            // Set before the step so the step sees this frame's root motion; a ForwardVelocity of
            // 0.5 gives 2 * 0.5 * 0.02 = 0.02 m.
            playerAnimator.deltaPosition = player.transform.forward * (2f * playerAnimator.GetFloat("ForwardVelocity") * 0.02f);
            Scene.Step(0.02f);
            // Applied after the step, so the velocity the character set during that step is the
            // one integrated.
            player.transform.position += body.velocity * 0.02f;
        }
    }

    /// <summary>The capsule touches a ground piece, as a physics contact would report.</summary>
    public void Land(Collider ground)
    {
        // Ground pieces from Ground carry the Ground tag and a FootstepSurface, which is what the
        // player reads from the contact.
        player.gameObject.SendMessage("OnCollisionEnter", new Collision(ground));
    }

    /// <summary>
    /// Calls the exit callback an animator would call when leaving a state, with a default state
    /// info (normalizedTime 0) and layer 0.
    /// </summary>
    public static void ExitState(StateMachineBehaviour state, Animator animator)
    {
        state.OnStateExit(animator, new AnimatorStateInfo(), 0);
    }

    /// <summary>The guide's root motion carries it onto the waypoint, whose trigger it enters.</summary>
    public void ArriveAt(Transform waypoint)
    {
        // The position is moved before the trigger call, so the guide's trigger handler sees it
        // already on the waypoint; the step after lets it act on the arrival.
        guide.transform.position = waypoint.position;
        guide.OnTriggerEnter(waypoint.GetComponent<Collider>());
        Scene.Step();
    }

    /// <summary>Gives the guide time to turn toward each waypoint of the track, then arrives there.</summary>
    public void Walk(IEnumerable<Transform> track)
    {
        foreach (Transform waypoint in track)
        {
            // Each waypoint gets 200 frames of turning before arrival.
            Run(4f);
            ArriveAt(waypoint);
        }
    }

    /// <summary>Presses at a world position as seen by the main camera.</summary>
    public void Touch(Vector3 worldPosition)
    {
        // The position is set before the press, so the press registers at this point; pressing
        // while already held gives no new press, so callers release the button between touches.
        Input.mousePosition = camera.WorldToScreenPoint(worldPosition);
        Input.SetMouseButton(true);
    }

    /// <summary>The scene loader fills private serialized fields the same way.</summary>
    public static void SetSerialized(object target, string field, object value)
    {
        // GetField does not return private fields declared on a base class, so each type up the
        // chain is tried; a name found nowhere sets nothing.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
    }

    private static GameObject Tool(string name)
    {
        GameObject tool = new GameObject(name);
        // Tools start inactive; Program reads the net's activeSelf around the show and hide
        // states.
        tool.SetActive(false);
        return tool;
    }

    private static Transform Waypoint(string name, Vector3 position, float yaw)
    {
        GameObject waypoint = new GameObject(name) { tag = "OracleWP" };
        waypoint.transform.position = position;
        // Only the yaw is set, so IntroWP, for example, faces 210 degrees about the vertical axis.
        waypoint.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        waypoint.AddComponent<Collider>();
        return waypoint.transform;
    }

    private static Collider Ground(string name, FootstepSurface.footstep_surface_type surface)
    {
        GameObject ground = new GameObject(name) { tag = "Ground" };
        // The surface type picks the footstep clip family, wood for the jetty and terrain for the
        // terrain piece.
        ground.AddComponent<FootstepSurface>()._footstepSurfaceType = surface;
        return ground.AddComponent<Collider>();
    }
}
