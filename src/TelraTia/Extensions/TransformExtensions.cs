using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Transform helpers.
	/// </summary>
	public static class TransformExtensions
	{
		/// <summary>
		/// Puts the transform back at its parent's origin, unrotated and unscaled.
		/// </summary>
		public static void ResetLocalValues(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Sets the local scale so that the world (lossy) scale becomes the given one, dividing by the
		/// parent's world scale on each axis. A parent axis of 0 leaves that axis as given.
		/// </summary>
		public static void SetLossyScale(this Transform transform, Vector3 lossyScale)
		{
			Vector3 localScale = lossyScale;
			if (transform.parent != null)
			{
				Vector3 parentScale = transform.parent.lossyScale;
				if (parentScale.x != 0.0f) localScale.x = lossyScale.x / parentScale.x;
				if (parentScale.y != 0.0f) localScale.y = lossyScale.y / parentScale.y;
				if (parentScale.z != 0.0f) localScale.z = lossyScale.z / parentScale.z;
			}
			transform.localScale = localScale;
		}
	}
}
