// One test a job of ../shared/JOBS.md, with the rules it rests on, in scenes built as the example builds them.
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test builds on the shared static scene and Input, which is why the assembly turns off
/// parallel runs.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this clears the objects and input left by the
    /// previous test.
    /// </summary>
    public JobTests()
    {
        GameObject.scene.Clear();
        Input.ResetInputAxes();
    }

    /// <summary>
    /// Compares to three decimal places, so sums of 0.1 steps such as 2.1 pass despite float
    /// rounding.
    /// </summary>
    static void At(float x, float y, GameObject gameObject)
    {
        Assert.Equal(x, gameObject.transform.position.x, 3);
        Assert.Equal(y, gameObject.transform.position.y, 3);
    }

    [Fact]
    public void WalkMovesTheBodyAndTheAnimatorUnlessDisabled()
    {
        GameObject player = Player();
        Send("Start");
        Frame(horizontal: 1f, vertical: -1f);
        // One frame at full axis moves 0.1 along each axis, even on the diagonal, so (1, -1) gives
        // (0.1, -0.1).
        At(0.1f, -0.1f, player);
        Assert.True(player.GetComponent<Animator>().GetBool("Walking"));
        // Y carries the raw vertical axis, which is -1 here.
        Assert.Equal(-1f, player.GetComponent<Animator>().GetFloat("Y"));
        player.GetComponent<PlayerMovement>().DisableMovement(true);
        // With movement disabled, the same input leaves the position unchanged.
        Frame(horizontal: 1f);
        At(0.1f, -0.1f, player);
    }

    [Fact]
    public void InteractGrabsTheNewestSideNearAndTheBoxFollowsAlongTheFreeAxisUntilLetGo()
    {
        GameObject player = Player();
        // This box is built first, at x = 6; entering it, then entering the nearer side, then
        // leaving it must leave only the side at x = 3 to grab.
        Collider2D older = Box(6f, out _);
        Collider2D side = Box(3f, out GameObject box);
        Send("Start");
        // Interact with no side entered grabs nothing, so the body keeps no constraints.
        Frame(interact: true);
        Assert.Equal(RigidbodyConstraints2D.None, player.GetComponent<Rigidbody2D>().constraints);
        player.SendMessage("OnTriggerEnter2D", older);
        player.SendMessage("OnTriggerEnter2D", side);
        player.SendMessage("OnTriggerExit2D", older);
        Frame(interact: true);
        // The player snaps to the snap point at 3 - 1 = 2.
        At(2f, 0f, player);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, player.GetComponent<Rigidbody2D>().constraints);
        // With y frozen, input (1, 1) moves only x: the player goes from 2 to 2.1 and the box from
        // 3 to 3.1 with it.
        Frame(horizontal: 1f, vertical: 1f);
        At(2.1f, 0f, player);
        At(3.1f, 0f, box);
        // A second Interact lets go, so the next diagonal frame moves the player on both axes and
        // leaves the box at 3.1.
        Frame(interact: true);
        Frame(horizontal: 1f, vertical: 1f);
        At(2.2f, 0.1f, player);
        At(3.1f, 0f, box);
    }

    [Fact]
    public void TalkShowsTheLinesAndFollowsTheChosenAnswerToTheEnd()
    {
        GameObject player = Player();
        DialogueNPCTarget npc = Character(Line("Hi."), Line("Help?", Option("No"), Option("Yes", NewDialogue(Line("Thanks.")))));
        // A second character whose collider the player leaves; that exit must not clear the prompt
        // shown by npc.
        DialogueNPCTarget other = Character();
        int presses = 0;
        npc.talkEvent.AddListener(() => presses++);
        Send("Start");
        // Pressing E before any trigger leaves the text unset.
        Frame(e: true);
        Assert.Null(npc.textMesh.text);
        player.SendMessage("OnTriggerEnter2D", npc.GetComponent<Collider2D>());
        player.SendMessage("OnTriggerExit2D", other.GetComponent<Collider2D>());
        Assert.Equal("you can talk to me", npc.textMesh.text);
        Frame(e: true);
        Assert.Equal("Hi.", npc.textMesh.text);
        Frame(horizontal: 1f, e: true);
        // The selected answer is magenta and marked o, the other is cyan and marked -; No is
        // selected first.
        Assert.Equal("Help?\n <color=#FF00FFFF>o No</color>\n <color=#00FFFFFF>- Yes</color>", npc.textMesh.text);
        // The horizontal axis held during the talk did not move the player.
        At(0f, 0f, player);
        // Starting from No, the frames at +1, 0, -1 and +1 must end with Yes selected.
        Frame(vertical: 1f);
        Frame();
        Frame(vertical: -1f);
        Frame(vertical: 1f);
        Assert.EndsWith("<color=#FF00FFFF>o Yes</color>", npc.textMesh.text);
        Frame(e: true);
        Assert.Equal("Thanks.", npc.textMesh.text);
        Frame(e: true);
        Assert.Equal("bye", npc.textMesh.text);
        // Only the four E frames after the trigger count; the one before it does not.
        Assert.Equal(4, presses);
        Frame(horizontal: 1f);
        // After bye the player walks again, 0.1 along x.
        At(0.1f, 0f, player);
    }

    [Fact]
    public void SelectionMovesOnlyWhileTalkingStopsAtTheEndsAndTalkRestartsInTheDialogueReached()
    {
        DialogueNPCTarget npc = Character(Line("Pick", Option("One"), Option("Two", NewDialogue(Line("First."), Line("Second.")))));
        // Moving the selection before the talk starts changes nothing, so the first Talk still
        // shows One selected.
        npc.MoveAnswer(false);
        Assert.True(npc.Talk());
        Assert.Contains("o One", npc.textMesh.text);
        npc.MoveAnswer(false);
        // Two moves over two answers stop at Two, the last answer.
        npc.MoveAnswer(false);
        Assert.Contains("o Two", npc.textMesh.text);
        npc.Talk();
        npc.Talk();
        // Choosing Two runs through its two lines, First. and then Second.
        Assert.Equal("Second.", npc.textMesh.text);
        Assert.False(npc.Talk());
        // When Talk returns false the talk has ended; the next call restarts in the dialogue that
        // was reached, at First., not at Pick.
        Assert.True(npc.Talk());
        Assert.Equal("First.", npc.textMesh.text);
    }

    [Fact]
    public void AnAnswerWithoutDialogueEndsTheTalk()
    {
        DialogueNPCTarget npc = Character(Line("Pick", Option("One")));
        npc.Talk();
        // Choosing One, which has no next dialogue, still returns true once; the call after it
        // returns false.
        Assert.True(npc.Talk());
        Assert.False(npc.Talk());
    }

    [Fact]
    public void EraserDestroysOnlyListedObjectsAfterReleasingTheGripAndFiresOnTheLast()
    {
        GameObject player = Player();
        Collider2D side = Box(3f, out GameObject box);
        Box(6f, out GameObject last);
        Box(9f, out GameObject unlisted);
        GameObject hole = new GameObject("Hole");
        AudioSource sound = hole.AddComponent<AudioSource>();
        ObjectEraser eraser = hole.AddComponent<ObjectEraser>();
        eraser.objectsToErase.AddRange(new[] { box.transform, last.transform });
        int allErased = 0;
        eraser.onAllErased.AddListener(() => allErased++);
        Send("Start");
        hole.SendMessage("OnTriggerEnter2D", unlisted.GetComponent<Collider2D>());
        // An unlisted box in the hole stays, and no sound plays.
        Assert.False(unlisted == null || sound.isPlaying);
        player.SendMessage("OnTriggerEnter2D", side);
        Frame(interact: true);
        hole.SendMessage("OnTriggerEnter2D", box.GetComponent<Collider2D>());
        // The first listed box is destroyed and the sound plays, but one listed object is left, so
        // onAllErased has not fired.
        Assert.True(box == null && sound.isPlaying && allErased == 0);
        Frame(horizontal: 1f, vertical: 1f);
        // The diagonal frame moves the player on both axes from (2, 0), which shows that erasing
        // the gripped box released the grip.
        At(2.1f, 0.1f, player);
        hole.SendMessage("OnTriggerEnter2D", last.GetComponent<Collider2D>());
        // Erasing the last listed object fires onAllErased once.
        Assert.Equal(1, allErased);
    }

    [Fact]
    public void ActivatorSwapsTheCharactersOnlyOnceNothingIsLeftToErase()
    {
        Box(3f, out GameObject box);
        GameObject first = new GameObject("First");
        GameObject second = new GameObject("Second");
        second.SetActive(false);
        Dialog3Activator activator = new GameObject("Activator").AddComponent<Dialog3Activator>();
        activator.ObjectToActivate = second;
        activator.ObjectToDeActivate = first;
        Frame();
        // While the box exists, a frame swaps nothing.
        Assert.True(first.activeSelf && !second.activeSelf);
        Object.Destroy(box);
        Frame();
        // After the box is destroyed, the next frame deactivates first and activates second.
        Assert.True(!first.activeSelf && second.activeSelf);
    }

    [Fact]
    public void FootstepPlaysTheSound()
    {
        GameObject player = Player();
        Send("Start");
        player.SendMessage("PlayFootstepSound");
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TouchingFreezesTheBodyOnlyWhileSpaceIsHeld()
    {
        Box(3f, out GameObject box);
        Send("Start");
        box.SendMessage("OnCollisionStay2D", new Collision2D());
        // Without Space held, the contact leaves the body free.
        Assert.Equal(RigidbodyConstraints2D.None, box.GetComponent<Rigidbody2D>().constraints);
        Frame(space: true);
        box.SendMessage("OnCollisionStay2D", new Collision2D());
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, box.GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void SceneStartHidesTheCursor()
    {
        // Set to true first, so a hidden cursor can only come from Start.
        Cursor.visible = true;
        new GameObject("Cursor").AddComponent<NewMonoBehaviourScript>();
        Send("Start");
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void SceneStartInvokesOnStart()
    {
        int started = 0;
        new GameObject("Scene Start").AddComponent<OnStart>().onStart.AddListener(() => started++);
        Send("Start");
        Assert.Equal(1, started);
    }

    [Fact]
    public void ButtonDownInvokesOnClick()
    {
        GameObject button = new GameObject("Button");
        int clicks = 0;
        button.AddComponent<RalvatixButton>().onClick.AddListener(() => clicks++);
        button.SendMessage("OnButtonDown");
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void TeleportMovesToTheDoorKeepingItsOwnZ()
    {
        GameObject player = Player();
        player.transform.position = new Vector3(1f, 1f, -2f);
        Door door = new GameObject("Door").AddComponent<Door>();
        door.location = new GameObject("Door Location").transform;
        door.location.position = new Vector3(4f, 5f, 7f);
        player.GetComponent<Teleport>().TeleportToObj(door.location);
        At(4f, 5f, player);
        // z stays at the player's own -2, and the location's z of 7 is ignored.
        Assert.Equal(-2f, player.transform.position.z);
    }
}
