/*
 * Describes one point of the track: its pose, plus a cross-section profile used to place things
 * across the track. In the local frame x runs along the tangent and y along the normal; the floor
 * profile runs in straight pieces from (-halfWidth, 0) to leftSegment, to rightSegment, to
 * (halfWidth, 0). The lateral queries pick the piece for a given tangent distance and interpolate
 * along it. Serialize covers pose, shape, colors and the camera flag, leaving out the distance
 * fields and interpolatedStartAt.
 */
using UnityEngine;
using BitStrap;

public struct TrackWaypoint : IDataSerializable
{
	[DataSerializable] public Vector3 position;
	[DataSerializable] public Quaternion rotation;

	[DataSerializable(defaultValueFloat = 10.0f)] public float halfWidth;
	[DataSerializable(defaultValueFloat = 10.0f)] public float height;

	[DataSerializable(defaultValueV1 = -6.0f, defaultValueV2 = -0.0f)] public Vector2 leftSegment;
	[DataSerializable(defaultValueV1 = 6.0f, defaultValueV2 = -0.0f)] public Vector2 rightSegment;

	[DataSerializable] public Color32 trackColor;
	[DataSerializable] public Color32 sidewallColor;

	[DataSerializable] public bool dontTrackCamera;

	public float trackDistanceNormalized;
	public float trackDistanceAbsolute;

	public int interpolatedStartAt;

	public void Serialize( DataSerializer dataSerializer )
	{
		dataSerializer.Serialize( "position", ref position );
		dataSerializer.Serialize( "rotation", ref rotation );

		dataSerializer.Serialize( "halfWidth", ref halfWidth );
		dataSerializer.Serialize( "height", ref height );

		dataSerializer.Serialize( "leftSegment", ref leftSegment );
		dataSerializer.Serialize( "rightSegment", ref rightSegment );

		dataSerializer.Serialize( "trackColor", ref trackColor );
		dataSerializer.Serialize( "sidewallColor", ref sidewallColor );

		dataSerializer.Serialize( "dontTrackCamera", ref dontTrackCamera );
	}

	public Vector3 normal
	{
		get{ return rotation * Vector3.up; }
	}

	public Vector3 forward
	{
		get{ return rotation * Vector3.forward; }
	}

	public Vector3 tangent
	{
		get{ return rotation * Vector3.right; }
	}

	public Vector3 positionLeft
	{
		get{ return position - (tangent * halfWidth); }
	}

	public Vector3 positionRight
	{
		get{ return position + (tangent * halfWidth); }
	}

	public Vector3 positionSegmentLeft
	{
		get{ return position + normal * leftSegment.y + tangent * leftSegment.x; }
	}

	public Vector3 positionSegmentRight
	{
		get{ return position + normal * rightSegment.y + tangent * rightSegment.x; }
	}

	public Vector3 positionMiddle
	{
		get{ return GetTrackPosition( 0.0f ); }
	}

	public void Transform( Vector3 tPosition, Quaternion tRotation )
	{
		// Rotates the position about the origin before translating, so tPosition is applied in the
		// already rotated space.
		position = (tRotation * position) + tPosition;
		rotation = (tRotation * rotation);
	}

	public TrackWaypoint Transformed( Vector3 tPosition, Quaternion tRotation )
	{
		// Copying the struct lets Transform change only the copy.
		TrackWaypoint transformed = this;
		transformed.Transform( tPosition, tRotation );

		return transformed;
	}

	/// <summary>
	/// Example with halfWidth 10, left (-6,0), right (6,0): distance 8 is past 6, so delta = (4,0),
	/// amount = (8-6)/4 = 0.5, and the result is 2 units beyond the right point, i.e. position + 8
	/// * tangent. Distances beyond halfWidth keep going along the outer piece, since amount is not
	/// clamped.
	/// </summary>
	public Vector3 GetTrackPosition(float tangentDistance)
	{
		float distanceNormalized = tangentDistance / halfWidth;
		float distanceNormalizedLeft = leftSegment.x / halfWidth;
		float distanceNormalizedRight = rightSegment.x / halfWidth;

		// For a positive halfWidth these comparisons equal comparing tangentDistance with the x of
		// each segment point.
		if(distanceNormalized > distanceNormalizedRight)
		{
			Vector2 delta = new Vector2( halfWidth, 0.0f ) - rightSegment;
			float amount = (tangentDistance - rightSegment.x) / delta.x;
			delta *= amount;

			return positionSegmentRight + delta.x * tangent + delta.y * normal;
		}
		else if(distanceNormalized < distanceNormalizedLeft)
		{
			Vector2 delta = new Vector2( -halfWidth, 0.0f ) - leftSegment;
			float amount = (tangentDistance - leftSegment.x) / delta.x;
			delta *= amount;

			return positionSegmentLeft + delta.x * tangent + delta.y * normal;
		}
		else
		{
			Vector2 delta = rightSegment - leftSegment;
			// Amount runs from 0 at leftSegment to 1 at rightSegment; distance 0 with the values
			// above gives 6/12 = 0.5, the waypoint position.
			float amount = (tangentDistance - leftSegment.x) / delta.x;
			delta *= amount;

			return positionSegmentLeft + delta.x * tangent + delta.y * normal;
		}
	}

	/// <summary>
	/// Returns the profile piece's direction turned a quarter turn in the cross-section plane, then
	/// rotated into world space; on a flat piece this equals the waypoint normal.
	/// </summary>
	public Vector3 GetTrackNormal(float tangentDistance)
	{
		float distanceNormalized = tangentDistance / halfWidth;
		float distanceNormalizedLeft = leftSegment.x / halfWidth;
		float distanceNormalizedRight = rightSegment.x / halfWidth;

		if(distanceNormalized > distanceNormalizedRight)
		{
			Vector2 delta = new Vector2( halfWidth, 0.0f ) - rightSegment;

			return rotation * new Vector3( -delta.y, delta.x ).normalized;
		}
		else if(distanceNormalized < distanceNormalizedLeft)
		{
			// This delta points toward -x, so the components are flipped the other way to keep the
			// result on the same side: (-4,0) gives the up axis.
			Vector2 delta = new Vector2( -halfWidth, 0.0f ) - leftSegment;

			return rotation * new Vector3( delta.y, -delta.x ).normalized;
		}
		else
		{
			Vector2 delta = rightSegment - leftSegment;
					
			return rotation * new Vector3( -delta.y, delta.x ).normalized;
		}
	}

	/// <summary>
	/// Same piece choice and results as GetTrackNormal and GetTrackPosition in one pass, building
	/// the position from position and the segment offsets directly instead of through the segment
	/// properties.
	/// </summary>
	public void GetTrackPositionAndNormal(float tangentDistance, out Vector3 outPosition, out Vector3 outNormal)
	{
		float distanceNormalized = tangentDistance / halfWidth;
		float distanceNormalizedLeft = leftSegment.x / halfWidth;
		float distanceNormalizedRight = rightSegment.x / halfWidth;

		Vector3 tangent = this.tangent;
		Vector3 normal = this.normal;

		if(distanceNormalized > distanceNormalizedRight)
		{
			Vector2 delta = new Vector2( halfWidth, 0.0f ) - rightSegment;

			outNormal = rotation * new Vector3( -delta.y, delta.x ).normalized;

			float amount = (tangentDistance - rightSegment.x) / delta.x;

			outPosition = position + (delta.x * amount + rightSegment.x) * tangent + (delta.y * amount + rightSegment.y) * normal;
		}
		else if(distanceNormalized < distanceNormalizedLeft)
		{
			Vector2 delta = new Vector2( -halfWidth, 0.0f ) - leftSegment;

			outNormal = rotation * new Vector3( delta.y, -delta.x ).normalized;

			float amount = (tangentDistance - leftSegment.x) / delta.x;
			
			outPosition = position + (delta.x * amount + leftSegment.x) * tangent + (delta.y * amount + leftSegment.y) * normal;
		}
		else
		{
			Vector2 delta = rightSegment - leftSegment;

			outNormal = rotation * new Vector3( -delta.y, delta.x ).normalized;

			float amount = (tangentDistance - leftSegment.x) / delta.x;
						
			outPosition = position + (delta.x * amount + leftSegment.x) * tangent + (delta.y * amount + leftSegment.y) * normal;
		}
	}

	/// <summary>
	/// Unlike the other queries, the result stays in the waypoint's local frame; the left piece's
	/// delta is taken toward leftSegment so each case runs in the direction of increasing x along
	/// the profile.
	/// </summary>
	public Vector3 GetTrackTangent(float tangentDistance)
	{
		float distanceNormalized = tangentDistance / halfWidth;
		float distanceNormalizedLeft = leftSegment.x / halfWidth;
		float distanceNormalizedRight = rightSegment.x / halfWidth;

		if(distanceNormalized > distanceNormalizedRight)
		{
			Vector2 delta = new Vector2( halfWidth, 0.0f ) - rightSegment;

			return new Vector3( delta.x, delta.y, 0.0f ).normalized;
		}
		else if(distanceNormalized < distanceNormalizedLeft)
		{
			Vector2 delta = leftSegment - new Vector2( -halfWidth, 0.0f );

			return new Vector3( delta.x, delta.y, 0.0f ).normalized;
		}
		else
		{
			Vector2 delta = rightSegment - leftSegment;

			return new Vector3( delta.x, delta.y, 0.0f ).normalized;
		}
	}

	public Quaternion GetTrackRotation(float tangentDistance)
	{
		// Tilts the waypoint frame so its right axis follows the profile piece at that distance.
		return rotation * Quaternion.FromToRotation( Vector3.right, GetTrackTangent( tangentDistance ) );	
	}

	public Vector3 GetCeilPosition(float tangentDistance)
	{
		// The ceiling is a straight line height above the waypoint, not shaped by the profile.
		return position + tangent * tangentDistance + normal * height;
	}

	public float GetFloorCeilDistance(float tangentDistance)
	{
		Vector3 pCeil = GetCeilPosition(tangentDistance);
		Vector3 pFloor = GetTrackPosition(tangentDistance);

		// Only the part along the normal counts; with height 10 and a flat floor this is 10.
		return Vector3.Dot( pCeil - pFloor, normal );
	}

	public bool EqualsIgnoringPositionAndRotation(TrackWaypoint waypoint)
	{
		// Compares shape and colors with exact float equality; dontTrackCamera and the distance
		// fields are not compared, and Color32 is compared per channel.
		return halfWidth == waypoint.halfWidth &&
				height == waypoint.height &&
				leftSegment == waypoint.leftSegment &&
				rightSegment == waypoint.rightSegment &&
				trackColor.r == waypoint.trackColor.r &&
				trackColor.g == waypoint.trackColor.g &&
				trackColor.b == waypoint.trackColor.b &&
				trackColor.a == waypoint.trackColor.a &&
				sidewallColor.r == waypoint.sidewallColor.r &&
				sidewallColor.g == waypoint.sidewallColor.g &&
				sidewallColor.b == waypoint.sidewallColor.b &&
				sidewallColor.a == waypoint.sidewallColor.a;
	}
}
