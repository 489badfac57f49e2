using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]

public class Trace: MonoBehaviour {

	public GameObject m_traceLine;
	GameObject m_traceLineSegment;                            // The line segment for the trace.

	/// <summary>
	/// 0 stretches a cube segment between press and release points; 1 draws a freehand LineRenderer
	/// path.
	/// </summary>
	[Range (0,1)] public int m_dragOrDraw;                    // The two possible mouse control actions.
	LineRenderer m_lineRenderer;
	bool m_active;                                  // Variable controlling whether the mouse is active for consideration.
	public float m_thickness = 0.01f;
	public float m_threshold = 0.001f;              // Distance threshold for addition of a new point.
	int m_lineCount;

	List<Vector3> m_linePoints = new List<Vector3>();

	Vector3 m_startPosition = new Vector3();
	Vector3 m_nextPosition = new Vector3();
	Vector3 m_lastPosition = Vector3.one;
	Vector3 m_mousePos = new Vector3();
	Vector3 m_mouseWorld = new Vector3();

	void Awake(){
		m_lineRenderer = GetComponent <LineRenderer> ();
	}

	void AssembleTrace() {
		Material mat = Resources.Load("TraceLine", typeof(Material)) as Material;

		m_traceLine = GameObject.CreatePrimitive( PrimitiveType.Cube );
		m_traceLine.transform.localScale = new Vector3( .05f, .1f, .05f );
		m_traceLine.transform.rotation = Quaternion.identity;
		m_traceLine.transform.position = Vector3.zero;
		m_traceLine.GetComponent<Renderer>().material = mat;
	}
	
	void Update(){
		// If we want to clear all of our traces, we press the right mouse button.
		if(Input.GetMouseButtonDown(1)){
			GameObject[] objects = GameObject.FindGameObjectsWithTag("target");
			// Removes every object tagged "target", which includes segments created by any Trace.
			for (int i = objects.Length - 1; i >= 0; i--){
				Destroy(objects[i]);
			}
		}

		// Check to see whether we're on an active mouse, which we
		// do by recognizing whether it's been pressed.
		if(Input.GetButtonDown("Fire1")){
			m_active = true;
			m_mousePos = Input.mousePosition;
			if(m_dragOrDraw == 0){
				CalculateDrag(m_active);
			} else {
				// A new stroke starts a new line instead of joining the last one.
				m_linePoints.Clear();
				m_lineCount = 0;
				CalculateDraw();
				UpdateLine();
			}
		}
		if(Input.GetButtonUp("Fire1")){
			m_active = false;
			m_mousePos = Input.mousePosition;
			if(m_dragOrDraw == 0){
				CalculateDrag(m_active);
			} else {
				CalculateDraw();
				UpdateLine();
			}
		}

		if(m_active){
			m_mousePos = Input.mousePosition;
			if(m_dragOrDraw == 0){
				// Refresh 
				CalculateDrag(false);
			} else {
				CalculateDraw();
				UpdateLine();
			}
		}

	}

	void CalculateDrag(bool mouseDown){
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(m_mousePos);
		// A miss keeps the last point hit, so the segment never snaps to the world origin.
		if(!Physics.Raycast(ray, out hit)){
			hit.point = m_nextPosition;
		}

		// Refresh the end 
		if(mouseDown == false){
			m_nextPosition = hit.point;
		} else {
			// In this else condition, we're sort of resetting all of the buffers
			m_startPosition = hit.point;
			m_nextPosition = m_startPosition;
			// We create our next line segment.

			// Note that we have to recast this!
			m_traceLineSegment = Instantiate(m_traceLine, m_startPosition, Quaternion.identity) as GameObject;
			m_traceLineSegment.transform.tag = "target";
		}
		UpdateDrag ();

	}
	void CreateTrace(){
		m_traceLineSegment = Instantiate(m_traceLine, m_startPosition, Quaternion.identity) as GameObject;
		m_traceLineSegment.transform.tag = "target";
	}
	void CalculateDraw(){
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(m_mousePos);
		// A miss adds no point.
		if(!Physics.Raycast(ray, out hit)){
			return;
		}
		m_mouseWorld = hit.point;

		// Points closer than m_threshold to the last one are skipped, which limits vertex growth
		// while the mouse is held still.
		float dist = Vector3.Distance(m_lastPosition, m_mouseWorld);
		if(dist <= m_threshold){
			return;
		}
		m_lastPosition = m_mouseWorld;
		if(m_linePoints == null){
			m_linePoints = new List<Vector3>();
		}
		m_linePoints.Add(m_mouseWorld);
	}

	void UpdateDrag(){
		// A segment cleared by the right button is no longer there to stretch.
		if( m_traceLineSegment == null ) {
			return;
		}
		// Half the span places the segment at its midpoint. A cube's height of 1 scaled by the
		// whole length gives a segment from press to release. Z is kept at the start value.
		Vector3 between = (m_nextPosition -m_startPosition)/2;
		m_traceLineSegment.transform.position = new Vector3(m_startPosition.x + between.x, m_startPosition.y + between.y, m_startPosition.z);
		m_traceLineSegment.transform.localScale = new Vector3(m_traceLineSegment.transform.localScale.x, between.magnitude * 2, m_traceLineSegment.transform.localScale.z);
		m_traceLineSegment.transform.rotation = Quaternion.FromToRotation(Vector3.up, between);
	}

	void UpdateLine() {
		m_lineRenderer.SetWidth( m_thickness, m_thickness );
		m_lineRenderer.SetVertexCount( m_linePoints.Count );

		// Only points added since the last call are written; earlier vertices keep their
		// positions.
		for(int i = m_lineCount; i < m_linePoints.Count; i++) {
			m_lineRenderer.SetPosition( i , m_linePoints[i] );
		}

		m_lineCount = m_linePoints.Count;
	}


}
