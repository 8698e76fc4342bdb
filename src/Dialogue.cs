/*
 * Dialogue asset created from the editor's asset menu, holding an ordered list of dialogue lines.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Dialogue", menuName = "Vrchní sestra/Create Dialogue")]
public class Dialogue : ScriptableObject
{
    public List<DialogueLine> lines;
}
