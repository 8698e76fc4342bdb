/*
 * Steps an NPC through a Dialogue asset one line at a time and draws the current line and its
 * answers into a TextMeshPro. Talk is the only method that advances, MoveAnswer changes the
 * highlighted answer, and both redraw through RepaintDialogue. The state is shared by currentLine
 * (-1 means not started), currentAnswer and isTalking.
 */
using UnityEngine;
using UnityEngine.Events;
using Unity.VisualScripting;
using TMPro;

public class DialogueNPCTarget : MonoBehaviour
{
    public UnityEvent startEvent;
    public UnityEvent talkEvent;
    public UnityEvent endEvent;
    private bool isTalking;
    public Dialogue talk;
    private int currentLine = -1;
    private int currentAnswer = 0;
    public string signifyTalk = "you can talk to me";
    public string endTalk = "bye";
    public Color highlightOptionColor = Color.magenta;
    public Color normalOptionColor = Color.cyan;

    
    public TextMeshPro textMesh;   

    public void SignifyTalk()
    {
        textMesh.text = signifyTalk;
    }

    public bool Talk()
    {
        if (talk == null)
        {
            return false;
        }
        if(currentLine >= 0)
        {
            // A line with answers branches: the highlighted answer's nextDialoge replaces talk and
            // restarts at its first line.
            if(talk.lines[currentLine].answers.Count > 0)
            {
                talk = talk.lines[currentLine].answers[currentAnswer].nextDialoge;

                currentLine = 0;
                currentAnswer = 0;
                isTalking = true;
            }
            else
            {
                currentLine++;
                if(currentLine >= talk.lines.Count)
                {
                    
                    endEvent.Invoke();
                    isTalking = false;
                    // Resetting to -1 lets the next Talk call start the current talk asset again
                    // from its first line.
                    currentLine = -1;
                    currentAnswer = 0;

                    return false;
                }
            }
        }
        else
        {
            currentLine++;

            isTalking = true;
        }      
        RepaintDialogue();
        return true;

    }

    void RepaintDialogue()
    {
        if (talk == null)
        {
            return;
        }
        textMesh.text = talk.lines[currentLine].talk;

        for (int i = 0; i < talk.lines[currentLine].answers.Count; i++)
        {
            bool selected = currentAnswer == i;
            // Builds a rich-text colour tag for each answer and prefixes the highlighted answer
            // with "o " and the others with "- ".
            textMesh.text += "\n <color=#" + (selected ? highlightOptionColor.ToHexString() : normalOptionColor.ToHexString()) + ">";
            textMesh.text += selected ? "o " : "- ";
            currentAnswer = Mathf.Clamp(currentAnswer, 0, talk.lines[currentLine].answers.Count - 1);
            textMesh.text += talk.lines[currentLine].answers[i].answer;
            textMesh.text += "</color>";
        }
    }

   

    public void EndTalk()
    {
        textMesh.text = endTalk;
    }

    public void MoveAnswer(bool up)
    {
        if (!isTalking)
        {
            return;
        }
        if (talk == null)
        {
            return;
        }

        if (talk.lines[currentLine].answers != null)
        {
            if (up)
            {
                // Answers are drawn top to bottom, so "up" lowers the index; the clamp keeps it
                // within 0 and Count - 1, for example 0..2 with three answers.
                currentAnswer--;
            }
            else
            {
                currentAnswer++;
            }

            currentAnswer = Mathf.Clamp(currentAnswer, 0, talk.lines[currentLine].answers.Count - 1);

            RepaintDialogue();
        }
    }
}
