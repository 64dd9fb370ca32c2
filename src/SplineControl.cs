/*
 * Lets the player draw a road on the zoomed tile by dragging. Touch positions become points on a
 * ground plane, and those points are drawn as a growing spline. A stroke must start on layer 15
 * above a layerMask collider, gathers points while valid, and is accepted only if it ends over a
 * different collider. An accepted road goes with both TileColliders to the selected tile's
 * roadControl and the control disables itself. A rejected stroke only clears the line.
 */
using UnityEngine;

public class SplineControl : MonoBehaviour
{
	public static SplineControl instance;
	public Vector3[] linePoints;
	public Vector3 groundOrigin = Vector3.zero;
	public Vector3 groundNormal = Vector3.up;
	public Texture2D frontTex;
	public Material roadLineMaterial;
	private bool touchEnabled = false;
	private int touchCount = 0;
	private int maxPoints = 1000;
	private Vectrosity.VectorLine myLine;
	public LayerMask layerMask;
	private int lineIndex;
	private Plane _groundPlane;
	private float distanceToIntersection;
	private Ray mouseRay;
	private Vector3 lastPosition;
	private Vector3 StartPosition;
	private TileCollider startPoint;
	private TileCollider endPoint;
	private bool valid;
	private Collider startCollider;
    public GameObject pencil;

	void Start()
	{
		DebugSettings.DebugLog("SplineControlInit");
		instance = this;
        pencil.SetActive(false);
		// GameController's endCap flag makes the RoundedEnd cap register only the first time any
		// SplineControl starts; InitLine uses that name.
		if (GameController.instance.endCap == false) {
			GameController.instance.endCap = true;
			Vectrosity.VectorLine.SetEndCap ("RoundedEnd", Vectrosity.EndCap.Mirror, roadLineMaterial, frontTex);
		}
		_groundPlane = new Plane (groundNormal, groundOrigin);
		
	}

	void OnDisable()
	{
		DisableSplineControl();
	}

	public void EnableSplineControl()
	{
		// The touchEnabled guard stops a second call from subscribing the handlers twice.
		if (touchEnabled == false) {
			DebugSettings.DebugLog("Enabling Spline Control");
			EasyTouch.On_Drag += HandleEasyTouchOn_Drag;
			EasyTouch.On_DragStart += HandleEasyTouchOn_DragStart;
			EasyTouch.On_DragEnd += HandleEasyTouchOn_DragEnd;
			touchEnabled = true;
            GameController.instance.selectedTile.EnableColliders();
		}
		EasyTouch.SetStationnaryTolerance(1f);
	}
	

	
	public void DisableSplineControl()
	{
        if (touchEnabled == true)
        {
			startPoint = null;
			endPoint = null;
			DebugSettings.DebugLog("Disabling Spline Control");
			EasyTouch.On_Drag -= HandleEasyTouchOn_Drag;
			EasyTouch.On_DragStart -= HandleEasyTouchOn_DragStart;
			EasyTouch.On_DragEnd -= HandleEasyTouchOn_DragEnd;
			touchEnabled = false;
            GameController.instance.selectedTile.DisableColliders();
		}
		// The stationary tolerance is reset on every call, even when the control was already off;
		// EnableSplineControl sets it to 1.
		EasyTouch.SetStationnaryTolerance(25);
	}

	void LateUpdate()
	{
		// A frame with exactly one finger keeps the old value. After a multi-finger touch,
		// touchCount stays above zero until every finger lifts, and the drag handlers ignore input
		// until then.
		if (EasyTouch.GetTouchCount () > 1 || EasyTouch.GetTouchCount() == 0) {
			touchCount = EasyTouch.GetTouchCount();
		}
	}

	void OnDrawGizmos()
	{
		foreach(Vector3 pt in linePoints)
		{
			Gizmos.DrawSphere(pt, 0.1f);
		}
	}

	void HandleEasyTouchOn_DragStart (Gesture gesture)
	{
		if (touchCount == 0 && gesture.pickObject.layer == 15) 
        {
            if (GameController.instance.SFXEnabled)
                MasterAudio.PlaySound("pencil");

			DebugSettings.DebugLog ("Drag Start");
			// valid is cleared first. A stroke that starts over no layerMask collider still gets a
			// line, but it receives no further points and no end check.
			valid = false;
			Vector3 localStart = GetWorldPoint (gesture);
			InitLine (localStart);
            valid = CheckForCorrectRoadStart (localStart);
            LeanTween.cancel(pencil);
            pencil.transform.position = localStart;
            pencil.SetActive(true);

		}
	}

	void HandleEasyTouchOn_Drag (Gesture gesture)
	{
		if (touchCount == 0 && valid) {
			Vector3 localDrag = GetWorldPoint (gesture);
			// Points within 0.001 of the last one are skipped, as are points 25 or more units from
			// the validated start, which bounds the stroke, and points past the array's end.
			if (Vector3.Distance (lastPosition, localDrag) > 0.001f && Vector3.Distance (StartPosition, localDrag) < 25f && lineIndex < maxPoints - 1) {
				DrawLine (localDrag);
                pencil.transform.position = localDrag;
			}
		}
	}

	void HandleEasyTouchOn_DragEnd (Gesture gesture)
	{
		if (touchCount == 0 && valid) {
			Vector3 localEnd = GetWorldPoint (gesture);
			CheckForCorrectRoadEnd (localEnd);
            pencil.transform.position = localEnd;
            
            LeanTween.move(pencil, new Vector3(pencil.transform.position.x,pencil.transform.position.y+5f,pencil.transform.position.z), .4f).setOnComplete(HidePencil);
		}
		// Cleared on every release so that the next stroke must pass the start check again.
		valid = false;
	}

    void HidePencil()
    {
        pencil.SetActive(false);
    }

	/// <summary>
	/// linePoints holds 1000 entries, so the drag handler stops at 999 accepted points.
	/// </summary>
	private void DrawLine(Vector3 intersection)
	{
		linePoints[++lineIndex] = intersection;
		
		if(linePoints != null && myLine != null)
		{
			myLine.MakeSpline(linePoints);
			myLine.minDrawIndex = lineIndex - 1;
			myLine.maxDrawIndex = lineIndex;
            
            // Width grows with the point index to taper the start: point 4 gets width 8, point 9
            // gets 18, and from point 10 on it is 20.
            if (lineIndex < 10)
				myLine.SetWidth ((lineIndex * 2), lineIndex);
			else
				myLine.SetWidth (20f, lineIndex);
			// drawEnd stops the line at the last accepted point, so the zeroed tail of the array
			// is not drawn.
			myLine.drawEnd = lineIndex;
			myLine.Draw3D ();
			lastPosition = intersection;
		}
	}

	Vector3 GetWorldPoint(Gesture gesture)
	{
		mouseRay = Camera.main.ScreenPointToRay (gesture.position);
		_groundPlane.Raycast (mouseRay, out distanceToIntersection); 
		Vector3 intersection = mouseRay.GetPoint (distanceToIntersection);
		// The point is lifted 0.2 above the plane, and the start and end checks cast upward from
		// there.
		return intersection + new Vector3 (0f, .2f, 0f);
	}

	private void InitLine(Vector3 intersection)
	{
		lineIndex = 0;
		linePoints = new Vector3[maxPoints];
		linePoints[lineIndex] = intersection;
		Vectrosity.VectorLine.Destroy (ref myLine);
		myLine = new Vectrosity.VectorLine("Spline", linePoints, roadLineMaterial, 4, Vectrosity.LineType.Continuous, Vectrosity.Joins.Fill);
		myLine.endCap = "RoundedEnd";
        myLine.smoothWidth = true;
	}

	private bool CheckForCorrectRoadStart(Vector3 intersection)
	{
		RaycastHit hit;
		// Casts straight up against layerMask. The hit collider is kept for the end check, and
		// this point becomes the origin of the 25-unit limit.
		if (Physics.Raycast (intersection, Vector3.up, out hit, Mathf.Infinity, layerMask)) {
			DebugSettings.DebugLog (hit.collider.name);
			startCollider = hit.collider;
			StartPosition = intersection;
			startPoint = hit.collider.gameObject.GetComponent<TileCollider>();
			DebugSettings.DebugLog ("Correct Start");
			return true;
		}
		return false;
	}

	private void CheckForCorrectRoadEnd(Vector3 intersection)
	{
		RaycastHit hit;
		if (Physics.Raycast (intersection, Vector3.up, out hit, Mathf.Infinity, layerMask)) {
			// Ending over the start collider counts as a failed stroke: the line is cleared but
			// the control stays enabled.
			if (hit.collider != startCollider) {
				DebugSettings.DebugLog (hit.collider.name);
				DebugSettings.DebugLog ("Correct End");
				endPoint = hit.collider.gameObject.GetComponent<TileCollider>();
				GameController.instance.selectedTile.roadControl.RoadDrawn(startPoint, endPoint);
				Vectrosity.VectorLine.Destroy (ref myLine);
				DisableSplineControl();
			} else {
				Vectrosity.VectorLine.Destroy (ref myLine);
			}
		} else {
			Vectrosity.VectorLine.Destroy (ref myLine);
		}
	}
}
