/*
 * Using it starts the assigned puzzle; its hover text is hoverText, as in PuzzleInteractable.
 */
using UnityEngine;

public class Terminal : PuzzleInteractable 
{
    public override void Interact(PlayerController pc)
    {
            puzzle.StartPuzzle();
    }

    public override string GetHoverText()
    {
        return hoverText;
    }
}
