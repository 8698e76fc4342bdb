// The example: plays the Unity engine's part for one scene built in code (Start, then Update and FixedUpdate
// each frame, and the trigger and named messages) and prints what the scripts change. The tests use its parts.
using System.Linq;
using UnityEngine;
using static System.Console;

public static class Program
{
    /// <summary>
    /// The steps run in scene order: every object is built first, Start goes out once, then each
    /// Frame call or direct SendMessage plays one engine event, and the WriteLine after it reports
    /// the effect.
    /// </summary>
    public static void Main()
    {
        GameObject player = Player();
        // Kept so the player's constraints can be read after the box is gripped and again after it
        // is erased.
        Rigidbody2D playerBody = player.GetComponent<Rigidbody2D>();
        // The box stands at x = 3, so its snap point is (2, 0), and the hole at x = 6 lies three
        // units to its right.
        Collider2D side = Box(3f, out GameObject box);

        GameObject hole = new GameObject("Hole");
        hole.transform.position = new Vector3(6f, 0f, 0f);
        AudioSource holeSound = hole.AddComponent<AudioSource>();
        ObjectEraser eraser = hole.AddComponent<ObjectEraser>();
        // Only listed transforms are erased; the eraser test expects an unlisted box entering the
        // hole to stay and no sound to play.
        eraser.objectsToErase.Add(box.transform);
        eraser.onAllErased.AddListener(() => WriteLine("onAllErased fired"));

        Dialogue further = NewDialogue(Line("The key is under the mat."));
        // The second line offers No, which has no follow-up dialogue, and Tell me more, which
        // leads into the one-line dialogue above.
        DialogueNPCTarget npc = Character(Line("Hello."), Line("Will you help me?", Option("No"), Option("Tell me more", further)));
        GameObject secondCharacter = new GameObject("Second Character");
        // Built inactive, so Send skips it, Start included, until the activator turns it on.
        secondCharacter.SetActive(false);
        Dialog3Activator activator = new GameObject("Dialog 3 Activator").AddComponent<Dialog3Activator>();
        activator.ObjectToActivate = secondCharacter;
        activator.ObjectToDeActivate = npc.gameObject;

        Door door = new GameObject("Door").AddComponent<Door>();
        door.location = new GameObject("Door Location").transform;
        door.location.position = new Vector3(10f, 5f, 3f);
        GameObject button = new GameObject("Button");
        // The lambda reads door.location only when the button fires; the teleport test expects x
        // and y to match that location while the player keeps its own z.
        button.AddComponent<RalvatixButton>().onClick.AddListener(() => player.GetComponent<Teleport>().TeleportToObj(door.location));

        new GameObject("Scene Start").AddComponent<OnStart>().onStart.AddListener(() => WriteLine("onStart fired"));
        new GameObject("Cursor").AddComponent<NewMonoBehaviourScript>();

        // Sent only after every object exists, because Send walks a snapshot of the scene and
        // anything created later would never get Start.
        Send("Start");
        WriteLine($"Start: cursor visible {Cursor.visible}");

        // The talk test expects this trigger to put the prompt on the character's text before any
        // key is pressed.
        player.SendMessage("OnTriggerEnter2D", npc.GetComponent<Collider2D>());
        WriteLine($"Near the character: {npc.textMesh.text}");
        Frame(e: true);
        WriteLine($"E: {npc.textMesh.text}");
        Frame(e: true);
        WriteLine($"E: {npc.textMesh.text}");
        // In the talk test, frames during a talk leave the player where it was, and the vertical
        // axis changes the selected answer instead.
        Frame(horizontal: 1f, vertical: -1f);
        WriteLine($"Down and right: {npc.textMesh.text}\nplayer at {player.transform.position}");
        Frame(e: true);
        WriteLine($"E: {npc.textMesh.text}");
        Frame(e: true);
        WriteLine($"E: {npc.textMesh.text}");
        player.SendMessage("OnTriggerExit2D", npc.GetComponent<Collider2D>());

        // With the full axis the walk test moves the body 0.1 per frame, so once movement is free
        // these 15 frames add up to 1.5 units along x.
        for (int i = 0; i < 15; i++)
        {
            Frame(horizontal: 1f);
        }
        WriteLine($"Walked right: player at {player.transform.position}, walking {player.GetComponent<Animator>().GetBool("Walking")}");

        // Nothing between this Frame and the collision message clears keysHeld, so the message
        // still sees Space; the touching test expects FreezePosition only in that case.
        Frame(space: true);
        box.SendMessage("OnCollisionStay2D", new Collision2D());
        WriteLine($"Space against the box: box constraints {box.GetComponent<Rigidbody2D>().constraints}");

        player.SendMessage("OnTriggerEnter2D", side);
        // Interact snaps the player to the side's snap point, (2, 0), and the grab test expects
        // FreezePositionY and FreezeRotation on its body.
        Frame(interact: true);
        WriteLine($"Interact: player at {player.transform.position}, constraints {playerBody.constraints}");
        // The grab test moves player and box 0.1 along x per frame with y locked, so starting from
        // x = 3 the box needs about 30 frames to reach 6.
        while (box.transform.position.x < hole.transform.position.x)
        {
            Frame(horizontal: 1f, vertical: 1f);
        }
        WriteLine($"Pushed right and up: player at {player.transform.position}, box at {box.transform.position}");
        // The tests treat a destroyed box as equal to null, and the eraser test expects the player
        // to move freely on both axes once the gripped box is erased.
        hole.SendMessage("OnTriggerEnter2D", box.GetComponent<Collider2D>());
        WriteLine($"Box in the hole: box gone {box == null}, hole sound {holeSound.isPlaying}, player constraints {playerBody.constraints}");

        // The activator acts during a frame, and only once nothing is left to erase, so the swap
        // shows up after this frame rather than at the erasure.
        Frame();
        WriteLine($"Next frame: character active {npc.gameObject.activeSelf}, second character active {secondCharacter.activeSelf}");

        // Sent by name the way an engine message would be; the footstep test expects the player's
        // AudioSource to be playing afterwards.
        player.SendMessage("PlayFootstepSound");
        WriteLine($"Footstep: sound {player.GetComponent<AudioSource>().isPlaying}");

        // OnButtonDown fires onClick, whose listener moves the player to x 10 and y 5 while the
        // player keeps its own z.
        button.SendMessage("OnButtonDown");
        WriteLine($"Button: player at {player.transform.position}");
    }

    public static GameObject Player()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<Animator>();
        // AddComponent returns the new body, so the movement script's rb is set directly here.
        player.AddComponent<PlayerMovement>().rb = player.AddComponent<Rigidbody2D>();
        player.AddComponent<Talk>();
        player.AddComponent<Teleport>();
        player.AddComponent<AudioSource>();
        player.AddComponent<FootSteps>();
        return player;
    }

    // A box at (x, 0) whose left side snaps the player to (x - 1, 0) and locks y; returns the side.
    public static Collider2D Box(float x, out GameObject box)
    {
        box = new GameObject("Box");
        // The activator test expects no swap while a box built here still exists.
        box.tag = "To Erase";
        box.transform.position = new Vector3(x, 0f, 0f);
        box.AddComponent<Collider2D>();
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<FreezePosition>();
        // The side sits 0.6 left of the box's centre, between the box and the snap point at x - 1;
        // for x = 3 the side is at 2.4.
        GameObject side = Child("Box Left Side", box, x - 0.6f);
        BoxSideCollider boxSide = side.AddComponent<BoxSideCollider>();
        boxSide.snapPoint = Child("Snap Point", box, x - 1f).transform;
        boxSide.constraints2D = RigidbodyConstraints2D.FreezePositionY;
        // The side gets its collider last, and a player must receive this collider in its trigger
        // messages to grab the box.
        return side.AddComponent<Collider2D>();
    }

    /// <summary>
    /// Places the child at world x on the line y = 0, then parents it under the given object.
    /// </summary>
    static GameObject Child(string name, GameObject parent, float x)
    {
        GameObject child = new GameObject(name);
        child.transform.position = new Vector3(x, 0f, 0f);
        child.transform.parent = parent.transform;
        return child;
    }

    public static DialogueNPCTarget Character(params DialogueLine[] lines)
    {
        GameObject character = new GameObject("Character");
        character.AddComponent<Collider2D>();
        DialogueNPCTarget npc = character.AddComponent<DialogueNPCTarget>();
        npc.textMesh = character.AddComponent<TMPro.TextMeshPro>();
        npc.talk = NewDialogue(lines);
        // The start and end of a talk are wired to the character's own SignifyTalk and EndTalk.
        npc.startEvent.AddListener(npc.SignifyTalk);
        npc.endEvent.AddListener(npc.EndTalk);
        return npc;
    }

    public static Dialogue NewDialogue(params DialogueLine[] lines)
    {
        // A ScriptableObject is made through CreateInstance, not new, and ToList copies the given
        // lines into a fresh list.
        Dialogue dialogue = ScriptableObject.CreateInstance<Dialogue>();
        dialogue.lines = lines.ToList();
        return dialogue;
    }

    public static DialogueLine Line(string talk, params Answer[] answers) => new DialogueLine { talk = talk, answers = answers.ToList() };

    /// <summary>
    /// A null next dialogue makes this answer end the talk, as the answer test expects.
    /// </summary>
    public static Answer Option(string answer, Dialogue next = null) => new Answer { answer = answer, nextDialoge = next };

    // Sends a message to every active object of the scene.
    public static void Send(string message)
    {
        // ToArray snapshots the scene, so handlers that add or remove objects don't change the
        // collection mid-loop; the lazy Where checks activeSelf as each object is reached, so an
        // object deactivated by an earlier handler in the same call is skipped.
        foreach (GameObject gameObject in GameObject.scene.ToArray().Where(o => o.activeSelf))
        {
            gameObject.SendMessage(message);
        }
    }

    // One frame: the axes held, Interact and E down for this frame only, Space held; then Update and FixedUpdate.
    public static void Frame(float horizontal = 0f, float vertical = 0f, bool interact = false, bool e = false, bool space = false)
    {
        Input.ResetInputAxes();
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
        if (interact)
        {
            Input.buttonsDown.Add("Interact");
        }
        if (e)
        {
            Input.keysDown.Add(KeyCode.E);
        }
        if (space)
        {
            Input.keysHeld.Add(KeyCode.Space);
        }
        // Update reaches every active object before any object gets FixedUpdate.
        Send("Update");
        Send("FixedUpdate");
    }
}
