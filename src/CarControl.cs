using UnityEngine;

/// <summary>
/// A pooled car that drives along the path of the road it is on.
/// </summary>
public class CarControl : MonoBehaviour {

	public RoadControl parentRoadControl;

	private LeanTweenPath path;
	private float speed;
	private int point;

	/// <summary>
	/// Takes the car off the road it was on, puts it on road and drives it from the path's first
	/// point to its last at speed units a second.
	/// </summary>
	public void Drive (LeanTweenPath path, float speed, RoadControl road)
	{
		LeanTween.cancel(gameObject);
		if (parentRoadControl != null && parentRoadControl.CarsOnTile != null)
			parentRoadControl.CarsOnTile.Remove(transform);
		parentRoadControl = road;
		road.CarsOnTile.Add(transform);
		this.path = path;
		this.speed = speed;
		point = 0;
		if (path == null || path.pts.Length == 0)
			return;
		transform.position = path.pts[0].position;
		NextPoint();
	}

	void NextPoint ()
	{
		point++;
		if (point >= path.pts.Length)
			return;
		Vector3 target = path.pts[point].position;
		LeanTween.move(gameObject, target, Vector3.Distance(transform.position, target) / speed).setOnComplete(NextPoint);
	}

	/// <summary>
	/// Stops the car and takes it off its road.
	/// </summary>
	public void Reset ()
	{
		LeanTween.cancel(gameObject);
		if (parentRoadControl != null && parentRoadControl.CarsOnTile != null)
			parentRoadControl.CarsOnTile.Remove(transform);
	}
}
