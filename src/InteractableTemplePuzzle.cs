/*
 * Counts uses as strokes and enables the Trace component on the main camera while something is
 * inside this object's trigger. Once Update sees 11 strokes, it finishes the puzzle: Trace is
 * turned off and later uses no longer count.
 */
using UnityEngine;

public class InteractableTemplePuzzle : Interactable 
{
	private bool m_finished;
	private int m_strokes;
	private Trace m_trace;

	void Awake()
	{
		// Needs an object tagged MainCamera that carries a Trace component; it is looked up once,
		// in Awake.
		m_trace = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Trace>();
	}

	public override void Interact (PlayerController pc) 
	{
		if (!m_finished)
			m_strokes++;
	}
	
	public override string GetHoverText ()
	{
		return "Complete the glyphs";
	}
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		m_finished = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_strokes >= 11 && !m_finished)
		{
			FinishPuzzle();
		}
	}

	void OnTriggerEnter()
	{
		m_trace.enabled = true;
	}

	void OnTriggerExit()
	{
		m_trace.enabled = false;
	}
	
	void FinishPuzzle()
	{
		m_trace.enabled = false;
		m_finished = true;
		Debug.Log("Finished");
	}
}
