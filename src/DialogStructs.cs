/*
 * Serializable data for dialogue: each line has text and optional answers, and each answer links
 * to the next Dialogue asset.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct Answer
{
    public string answer;
    public Dialogue nextDialoge;
}

[System.Serializable]    
public struct DialogueLine
{
    public string talk;

    public List<Answer> answers;
}
