using UnityEngine;
using System.Collections;

public class HandBobbingController : MonoBehaviour
{
    public float bobbingSpeed = 5;
    public float bobbingAmountX = 0.05f;
    public float bobbingAmountY = 0.05f;
    public float returnToRest = 0.5f;

    private float timer = 0;
    private float restTimer;
    private float midpointX;
    private float midpointY;

    private PlayerController m_player;

    private void Awake()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("Player");
        m_player = obj.GetComponent<PlayerController>();
        midpointY = transform.localPosition.y; //moves based on local y coord movement
        midpointX = transform.localPosition.x; //moves based on local x coord movement
        // Sets enabled to true after the first physics step; what the component's state is before
        // that depends on how it is set up.
        StartCoroutine(WaitToStart());
    }

    IEnumerator WaitToStart()
    {
        yield return new WaitForFixedUpdate();
        this.enabled = true;
    }

    void Update()
    {
        if (m_player.Locked)
        {
            return;
        }

        float waveSlice = 0.0f; //position in between 1 and -1
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        
        //if there is no motion
        if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0)
        {
            timer = 0.0f;
        }
            else    //find its current oscillation with sin tied into current motion
            {
            waveSlice = Mathf.Sin(timer);
            restTimer = 0;
            timer = timer + bobbingSpeed * Time.deltaTime;

                // Keeps the phase within one turn so the timer cannot grow without bound.
                if (timer > Mathf.PI * 2) //continue to resent timer
                    timer = timer - (Mathf.PI * 2);
        }

        // The first frame of walking has sin(0) = 0, so the hand only starts moving on the next
        // frame.
        if (waveSlice != 0)
        {
            float translateChangeX = waveSlice * bobbingAmountX;
            // The absolute value makes the hand bounce up twice per cycle while it swings side to
            // side once.
            float translateChangeY = Mathf.Abs(waveSlice * bobbingAmountY);

            // Moving diagonally at full input gives 2, clamped to 1, so diagonal bobbing is no
            // larger than straight bobbing.
            float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical); //increase distance as you accelerate both ways horizontal & vertical
            totalAxes = Mathf.Clamp(totalAxes, 0.0f, 1.0f);//keep it between 1 and 0 from horizontal slowing down

            translateChangeX = totalAxes * translateChangeX;    //how far we should move 
            translateChangeY = totalAxes * translateChangeY;

            Vector3 localPosition = transform.localPosition;  //set local pos to current local pos
            localPosition.x = midpointX + translateChangeX;    //move it left or right based on translateChange
            localPosition.y = midpointY + translateChangeY;    //move it up or down based on translateChange


            transform.localPosition = localPosition;    //apply changes
        }
        else
        {
            // Still, the hand eases back to its midpoint over returnToRest seconds.
            restTimer += Time.deltaTime;
            float rest = Mathf.Clamp(restTimer / returnToRest, 0.0f, 1.0f);
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(midpointX, midpointY, transform.localPosition.z), rest);
        }

    }
}
