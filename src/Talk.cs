/*
 * Links the player to the NPC whose trigger it is inside, steering that NPC's dialogue. Vertical
 * input moves the highlighted answer, and E advances it while the player's movement is locked.
 */
using UnityEngine;

public class Talk : MonoBehaviour
{
    private DialogueNPCTarget targetToTalkTo;
    private PlayerMovement movement;
    private float verticalInput;
    private bool verticalBlock = false;
    // Start is called before the first frame update
    void Start()
    {
        movement = GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        verticalInput = Input.GetAxisRaw("Vertical");

        // verticalBlock makes each push past 0.8 move the answer by only one step, until the axis
        // drops back below 0.8.
        if(Mathf.Abs(verticalInput) > 0.8f)
        {
            if(!verticalBlock && targetToTalkTo != null)
            {
                targetToTalkTo.MoveAnswer(verticalInput > 0);
                verticalBlock = true;
            }
        }
        else
        {
            verticalBlock = false;
        }
        if (Input.GetKeyDown(KeyCode.E) && targetToTalkTo != null)
        {
            // Movement is locked during the conversation and unlocked when Talk returns false,
            // meaning the dialogue ended or there is none.
            movement.DisableMovement(true);
            if (!targetToTalkTo.Talk())
            {
                movement.DisableMovement(false);
            }
            targetToTalkTo.talkEvent.Invoke();
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        DialogueNPCTarget target = other.GetComponent<DialogueNPCTarget>();
        if (target != null)
        {
            targetToTalkTo = target;
            target.startEvent.Invoke();
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        
        DialogueNPCTarget target = other.GetComponent<DialogueNPCTarget>();
        // The null check keeps a non-NPC collider from matching when no target is set, since null
        // equals null.
        if (target == targetToTalkTo && target != null)
        {
            target.endEvent.Invoke();
            targetToTalkTo = null;
        }
    }



}
