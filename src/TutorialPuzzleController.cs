/*
 * Runs a three-piece rotation puzzle. StartPuzzle locks the player and focuses the camera.
 * FixedUpdate turns stick, trigger and Fire1 input into either moving the highlight among the top,
 * middle and bottom pieces or turning the highlighted piece by 45 degrees. SpinWait animates each
 * turn and marks a piece solved when its step counter reaches 0, 8 or -8. Input is gated by m_busy
 * during dialog waits and turns, and by m_controllerBusy until LateUpdate sees all input released.
 * Solving all three pieces restores the camera, unlocks the player, opens the door and starts the
 * closing dialog.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 618

public class TutorialPuzzleController : Puzzle
{

    /// <summary>
    /// Names which piece is highlighted; only the highlighted piece can be turned.
    /// </summary>
    private enum PuzzlePosition { Top, Middle, Bottom }

    /// <summary>
    /// Blocks FixedUpdate input during the opening five-second wait, during each turn, and for
    /// seven seconds after the first turn.
    /// </summary>
    private bool m_busy;
    private bool m_spinning;

    /// <summary>
    /// Set on any accepted input and cleared only in LateUpdate once every axis and Fire1 are back at
    /// zero, so a held stick or button acts once.
    /// </summary>
    private bool m_controllerBusy;

    /// <summary>
    /// Set to Top on first play and changed only by ChangePiece; SpinWait reads it after a turn to
    /// pick the counter and flag to check.
    /// </summary>
    private PuzzlePosition currentPosition;
    /// <summary>
    /// The top piece's material colour captured on first play; an unsolved piece goes back to it
    /// when the highlight leaves.
    /// </summary>
    public Color m_oldColor;

    //Top
    private int topPiecePosition = -2;
    public GameObject m_topPiece;
    /// <summary>
    /// Becomes true when the top counter, starting at -2, reaches 0 after two left turns or -8
    /// after six right turns; it is never cleared.
    /// </summary>
    private bool topPieceSuccess = false;

    //Middle
    private int middlePiecePosition = -4;
    public GameObject m_middlePiece;
    /// <summary>
    /// Becomes true when the middle counter, starting at -4, reaches 0 after four left turns or -8
    /// after four right turns.
    /// </summary>
    private bool middlePieceSuccess = false;

    //Bottom
    private int bottomPiecePosition = 3;
    public GameObject m_bottomPiece;
    /// <summary>
    /// Becomes true when the bottom counter, starting at 3, reaches 0 after three right turns or 8
    /// after five left turns.
    /// </summary>
    private bool bottomPieceSuccess = false;

    private Color m_activeColor = Color.yellow;
    private Color m_successColor = Color.cyan;
    /// <summary>
    /// Degrees per second fed to MoveTowards; a 45-degree step takes about 0.6 seconds.
    /// </summary>
    private int spinSpeed = 75;

    /// <summary>
    /// The first accepted turn starts the second dialog and a seven-second input block.
    /// </summary>
    private bool firstSpin = true;
    /// <summary>
    /// The first StartPuzzle starts the opening dialog and a five-second wait, after which
    /// BasicWait clears this flag.
    /// </summary>
    private bool firstPlay = true;
    private bool dialogPlay;

    public AudioClip m_correctPieceSound;
    public AudioClip m_crankPieceSound;
    public AudioClip m_successSound;
    public AudioClip m_puzzleMusic;
  
    public Animator m_doorAnimator;

    /// <summary>
    /// Indices 1 and 2 are used, so at least three displays must be assigned; m_view.m_display must
    /// already be set before the first StartPuzzle.
    /// </summary>
    public DPek.Raconteur.RenPy.Display.RenPyController[] m_displays;
    public SubtitleRenPyView m_view;

    private CameraController m_camController;
    public GameObject focus;
    public float focusSpeed;

    public Transform focusPosition;

    public GameObject m_optionalDialog;
    

    //Handle keys
    public override void StartPuzzle()
    {
        if(!m_active)
        {
            if (firstPlay)
            {
                // First play only: start the dialog already on the view, begin at the top piece
                // and save its current colour as the unhighlighted colour.
                m_view.m_display.StartDialog();
                currentPosition = PuzzlePosition.Top;
                m_oldColor = m_topPiece.GetComponent<Renderer>().material.color;
            }

            // The player is found here by the object name Player.
            GameObject.Find("Player").GetComponent<PlayerController>().Locked = true;
            m_camController = FindObjectOfType<CameraController>();
            CameraNode node = new CameraNode
            {
                Focus = focus.transform.position,
                FocusSpeed = focusSpeed
            };
            m_camController.SetState(new CameraFocusState(node, false));
            m_active = true;
           
            // Cleared on entry so the first input is accepted without waiting for LateUpdate.
            m_controllerBusy = false;
            if (firstPlay)
            {
                // Holds m_busy for five seconds while the opening dialog runs; the top piece is
                // highlighted only when the wait ends.
                StartCoroutine(BasicWait(5));
            }
            
        }
    }

    /// <summary>
    /// Waits waitTime one-second steps. On the first play it also highlights the top piece and
    /// clears firstPlay, so that setup happens once. It always clears m_busy at the end, including
    /// when started by the first turn.
    /// </summary>
    IEnumerator BasicWait(int waitTime)
    {
        m_busy = true;
        for(int i = 0; i < waitTime; i++)
        {
            yield return new WaitForSeconds(1);
        }
        
        if (firstPlay)
        {
            m_topPiece.GetComponent<Renderer>().material.color = m_activeColor;
            firstPlay = false;
            dialogPlay = true;
        }
        m_busy = false;
    }

    void FixedUpdate()
    {
        // An accepted action sets m_controllerBusy, so further FixedUpdate steps in the same
        // frame, and every later step, ignore input until it is released.
        if(m_active && !m_busy && !m_controllerBusy && !m_spinning)
        {

            //Vertical Movements
            if (Input.GetAxisRaw("Vertical") > 0)
            {

                // Up moves the highlight from Middle to Top or from Bottom to Middle; at Top
                // nothing happens and no flag is set.
                switch(currentPosition)
                {
                    case PuzzlePosition.Middle:
                        m_busy = true;
                        m_controllerBusy = true;
                        ChangePiece(m_middlePiece, middlePieceSuccess, m_topPiece, topPieceSuccess, PuzzlePosition.Top);
                        break;
                    case PuzzlePosition.Bottom:
                        m_busy = true;
                        m_controllerBusy = true;
                        ChangePiece(m_bottomPiece, bottomPieceSuccess, m_middlePiece, middlePieceSuccess, PuzzlePosition.Middle);
                        break;
                    default:
                        break;

                }


            }

            else if (Input.GetAxisRaw("Vertical") < 0 || (Input.GetAxis("Fire1") > 0))
            {
                // Down or Fire1 moves the highlight from Top to Middle or from Middle to Bottom.
                // The vertical branches are checked first, so a diagonal input moves the highlight
                // rather than turning a piece.
                switch(currentPosition)
                {
                    case PuzzlePosition.Middle:
                        m_busy = true;
                        m_controllerBusy = true;
                        ChangePiece(m_middlePiece, middlePieceSuccess, m_bottomPiece, bottomPieceSuccess, PuzzlePosition.Bottom);
                        break;
                    case PuzzlePosition.Top:
                        m_busy = true;
                        m_controllerBusy = true;
                        ChangePiece(m_topPiece, topPieceSuccess, m_middlePiece, middlePieceSuccess, PuzzlePosition.Middle);
                        break;
                    default:
                        break;

                }

            }

            //Horizontal Movements

            else if(Input.GetAxisRaw("Horizontal") < 0 || Input.GetAxisRaw("Triggers") > 0)
            {

                // Left on the stick, or a positive Triggers axis, turns the highlighted piece by
                // +45 degrees and adds one to its counter.
                switch (currentPosition)
                {
                    case PuzzlePosition.Middle:
                        m_busy = true;
                        m_controllerBusy = true;
                        LeftSpinPiece(m_middlePiece);
                        break;
                    case PuzzlePosition.Bottom:
                        m_busy = true;
                        m_controllerBusy = true;
                        LeftSpinPiece(m_bottomPiece);
                        break;
                    case PuzzlePosition.Top:
                        m_busy = true;
                        m_controllerBusy = true;
                        LeftSpinPiece(m_topPiece);
                        break;
                    default:
                        break;

                }

            }


            else if (Input.GetAxisRaw("Horizontal") > 0 || Input.GetAxisRaw("Triggers") < 0)
            {

                // Right on the stick, or a negative Triggers axis, turns the highlighted piece by
                // -45 degrees and subtracts one from its counter.
                switch (currentPosition)
                {
                    case PuzzlePosition.Middle:
                        m_busy = true;
                        m_controllerBusy = true;
                        RightSpinPiece(m_middlePiece);
                        break;
                    case PuzzlePosition.Bottom:
                        m_busy = true;
                        m_controllerBusy = true;
                        RightSpinPiece(m_bottomPiece);
                        break;
                    case PuzzlePosition.Top:
                        m_busy = true;
                        m_controllerBusy = true;
                        RightSpinPiece(m_topPiece);
                        break;
                    default:
                        break;

                }
            }
        }
    }


    void LateUpdate()
    {
        // Releasing every axis and Fire1 re-arms input.
        if(Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0 && Input.GetAxisRaw("Triggers") == 0 && Input.GetAxis("Fire1") == 0)
        {
            m_controllerBusy = false;
        }
    }

    /// <summary>
    /// The piece being left shows the success colour if solved, otherwise m_oldColor. The new piece
    /// always gets the active colour, even if it is solved. This runs synchronously, so m_busy is
    /// cleared at once while m_controllerBusy still waits for release.
    /// </summary>
    void ChangePiece(GameObject OldPiece, bool OldPieceSuccess, GameObject NewPiece, bool NewPieceSuccess, PuzzlePosition NewPosition)
    {
        currentPosition = NewPosition;
        if(!OldPieceSuccess)
        {
            OldPiece.GetComponent<Renderer>().material.color = m_oldColor;
        }
        else
        {
            OldPiece.GetComponent<Renderer>().material.color = m_successColor;
        }

        NewPiece.GetComponent<Renderer>().material.color = m_activeColor;

        m_busy = false;

    }
    /// <summary>
    /// StartCoroutine runs SpinWait up to its first yield before the counter is decremented, so the
    /// check after the turn sees the new value. A solved piece never yields and is checked before
    /// the decrement, but the check skips solved pieces. m_spinning is true only while this method
    /// runs.
    /// </summary>
    void RightSpinPiece(GameObject Piece)
    {
        m_spinning = true;
        StartCoroutine(SpinWait(Piece, -1));
        if(currentPosition == PuzzlePosition.Middle)
        {
            middlePiecePosition--;
        }
        else if(currentPosition == PuzzlePosition.Bottom)
        {
            bottomPiecePosition--;
        }
        else if(currentPosition == PuzzlePosition.Top)
        {
            topPiecePosition--;
        }
        m_spinning = false;
    }

    /// <summary>
    /// Mirror of RightSpinPiece, with direction +1 and the counter incremented.
    /// </summary>
    void LeftSpinPiece(GameObject Piece)
    {
        m_spinning = true;
        StartCoroutine(SpinWait(Piece, 1));
        if(currentPosition == PuzzlePosition.Middle)
        {
            middlePiecePosition++;
        }
        else if(currentPosition == PuzzlePosition.Bottom)
        {
            bottomPiecePosition++;
        }
        else if(currentPosition == PuzzlePosition.Top)
        {
            topPiecePosition++;
        }
        m_spinning = false;
    }

    IEnumerator SpinWait(GameObject Piece, float Direction)
    {

        m_busy = true;
        // Remembers whether this is the first turn, so that the end of this coroutine leaves
        // m_busy to BasicWait.
        bool dialogWait = firstSpin;
        
        // The first spin also plays the second dialog and blocks input for seven seconds through
        // BasicWait, which alone clears m_busy then.
        if (firstSpin)
        {
            // Switches the subtitle view to the second display and starts its dialog.
            m_view.m_display = m_displays[1];
            m_view.m_display.StartDialog();
            m_busy = true;
            StartCoroutine(BasicWait(7));
            firstSpin = false;
        }

        // Only unsolved pieces are rotated; for a solved piece the counter still changes but the
        // mesh stays put.
        if ((currentPosition == PuzzlePosition.Middle && !middlePieceSuccess) || (currentPosition == PuzzlePosition.Bottom && !bottomPieceSuccess) || (currentPosition == PuzzlePosition.Top && !topPieceSuccess))
        {


            Vector3 currentEuler = Piece.transform.eulerAngles;
            // The target is 45 degrees past the current z; from z 90 a left turn aims at 135 and a
            // right turn at 45. The loop works on this local copy, so no wrap past 360 or below 0
            // is needed.
            float angle = Direction * 45 + currentEuler.z;

            // This object's AudioSource plays during the turn and is stopped once the loop ends.
            if(!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
            

        // MoveTowards moves at most spinSpeed * deltaTime degrees a frame, about 1.25 at 60 fps.
        // Once within 1 degree, the value snaps to the target so that this exact float comparison
        // ends the loop.
        while (currentEuler.z != angle)
            {
                currentEuler.z = Mathf.MoveTowards(currentEuler.z, angle, spinSpeed * Time.deltaTime);
                Piece.transform.eulerAngles = currentEuler;
                

                if (Mathf.Abs(currentEuler.z-angle)<1)
                {
                    currentEuler.z = angle;
                }


                Piece.transform.eulerAngles = currentEuler;
                
                yield return null;

            }

            GetComponent<AudioSource>().Stop();

        }
        //At their position;
        if(currentPosition == PuzzlePosition.Middle)
        {
            // Eight steps of 45 degrees make a full turn, so 8 and -8 look the same as 0. A ring
            // already solved is not counted again.
            if(!middlePieceSuccess && (middlePiecePosition == 0 || middlePiecePosition == 8 || middlePiecePosition == -8))
            {
                AudioSource.PlayClipAtPoint(m_correctPieceSound, transform.position);
                Piece.GetComponent<Renderer>().material.color = m_successColor;
                middlePieceSuccess = true;

                // The piece solved last, after the other two, finishes the puzzle.
                if(bottomPieceSuccess && topPieceSuccess)
                {
                    SolvedPuzzle();
                }
            }

            else if(!m_middlePiece)
            {
                Piece.GetComponent<Renderer>().material.color = m_activeColor;
            }
        }

        else if(currentPosition == PuzzlePosition.Bottom)
        {
            if(!bottomPieceSuccess && (bottomPiecePosition == 0 || bottomPiecePosition == 8 || bottomPiecePosition == -8))
            {
                AudioSource.PlayClipAtPoint(m_correctPieceSound, transform.position);
                Piece.GetComponent<Renderer>().material.color = m_successColor;
                bottomPieceSuccess = true;

                if(middlePieceSuccess && topPieceSuccess)
                {
                    SolvedPuzzle();
                }
            }
            else if(!m_middlePiece)
            {
                Piece.GetComponent<Renderer>().material.color = m_activeColor;
            }
        }


        else if(currentPosition == PuzzlePosition.Top)
        {
            if(!topPieceSuccess && (topPiecePosition == 0 || topPiecePosition == 8 || topPiecePosition == -8))
            {
                AudioSource.PlayClipAtPoint(m_correctPieceSound, transform.position);
                Piece.GetComponent<Renderer>().material.color = m_successColor;
                topPieceSuccess = true;

                if(bottomPieceSuccess && middlePieceSuccess)
                {
                    SolvedPuzzle();
                }
            }
            else if(!m_middlePiece)
            {
                Piece.GetComponent<Renderer>().material.color = m_activeColor;
            }
        }

        // Except after the first turn, input is re-armed here. The first turn leaves m_busy set
        // until BasicWait(7) ends, even if the rotation finishes sooner.
        if (!dialogWait)
        {
            m_busy = false;
        }


    }

    /// <summary>
    /// Clearing m_active stops FixedUpdate input. This relies on m_camController from StartPuzzle
    /// and needs m_optionalDialog and m_doorAnimator assigned.
    /// </summary>
    void SolvedPuzzle()
    {
        m_active = false;
        m_camController.SetState(new CameraFirstPersonState());
        GameObject.Find("Player").GetComponent<PlayerController>().Locked = false;
        AudioSource.PlayClipAtPoint(m_successSound, transform.position);
        m_optionalDialog.SetActive(false);
        m_doorAnimator.enabled = true;

        StartCoroutine(WaitAndPlay());

    }

    IEnumerator WaitAndPlay()
    {
        // Two seconds after solving, the view switches to the third display and starts the closing
        // dialog.
        yield return new WaitForSeconds(2f);

        m_view.m_display = m_displays[2];
        m_view.m_display.StartDialog();

        yield return new WaitForSeconds(7.2f);
    }
}
