using UnityEngine;

/// <summary>
/// A Catmull-Rom path through the child nodes in order, travelled in Duration seconds.
/// </summary>
public class SplineController : MonoBehaviour
{
	public float Duration = 10;
	public eOrientationMode OrientationMode = eOrientationMode.NODE;
	public eWrapMode WrapMode = eWrapMode.LOOP;
	public eEndPointsMode EndPointsMode = eEndPointsMode.AUTO;

	private Vector3[] nodes;
	private bool closed;

	/// <summary>
	/// Reads the nodes; a closed path runs back from the last node to the first.
	/// </summary>
	public void Setup(bool autoClose)
	{
		closed = autoClose || EndPointsMode == eEndPointsMode.AUTOCLOSED;
		nodes = new Vector3[transform.childCount];
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i] = transform.GetChild(i).position;
		}
	}

	public Vector3 getPointAtTime(float t)
	{
		// EXPLICIT keeps the first and last nodes as control points only.
		int first = EndPointsMode == eEndPointsMode.EXPLICIT && !closed ? 1 : 0;
		int count = nodes.Length - 2 * first;
		int segments = closed ? count : count - 1;
		if (segments < 1)
		{
			return nodes[first];
		}
		float u = (WrapMode == eWrapMode.LOOP ? Mathf.Repeat(t, Duration) : Mathf.Clamp(t, 0, Duration)) / Duration * segments;
		int seg = Mathf.Min(Mathf.FloorToInt(u), segments - 1);
		u -= seg;
		Vector3 p0 = Node(first, count, seg - 1), p1 = Node(first, count, seg), p2 = Node(first, count, seg + 1), p3 = Node(first, count, seg + 2);
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u * u + (3 * p1 - p0 - 3 * p2 + p3) * u * u * u);
	}

	Vector3 Node(int first, int count, int i)
	{
		if (closed)
		{
			return nodes[first + (i % count + count) % count];
		}
		// AUTO repeats the end nodes; EXPLICIT uses the control nodes outside the path.
		return nodes[Mathf.Clamp(first + i, 0, nodes.Length - 1)];
	}
}
