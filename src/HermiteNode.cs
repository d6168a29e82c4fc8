using System;
using UnityEngine;

/// <summary> 
/// A single node on a Hermite spline. There are two of these for each knot point on the spline. 
/// It will have an input and an output node that both have a position on a Hermite curve. 
/// </summary> 
[Serializable]
public struct HermiteNode
{
	/// <summary> 
	/// The position of the spline node 
	/// </summary> 
	public Vector3 Point;

	/// <summary> 
	/// The control point that defines the shape of the curve 
	/// </summary> 
	public Vector3 ControlPoint;

	/// <summary>
	/// HermiteNode is a struct, so edits to a copy read from an array or list must be written back.
	/// </summary>
	public HermiteNode(Vector3 point, Vector3 controlPoint)
	{ 
		this.Point = point; 
		this.ControlPoint = controlPoint; 
	}
}
