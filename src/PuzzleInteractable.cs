/*
 * Using it starts the assigned Puzzle; its hover text is hoverText as given.
 */
using UnityEngine;

public class PuzzleInteractable : Interactable
{

    public string hoverText;
    public Puzzle puzzle;

    public override void Interact(PlayerController pc)
    {
            puzzle.StartPuzzle();
    }

    public override string GetHoverText()
    {
        return hoverText;
    }

}
