/*
 * Static helpers that bring a Rigidbody or GameObject onto a target transform, optionally so that
 * the sourceOffset point lands on the target instead of the body's origin.
 * MoveObjectWithForceToTarget steers with AddForce and torque from ComputeTorque,
 * MoveObjectToTarget steps with MovePosition and MoveRotation, and PlaceObjectAtOffset snaps at
 * once. The move methods scale by Time.fixedDeltaTime, so each call makes one physics step's worth
 * of progress.
 */
using UnityEngine;


namespace LorvaTec.General.Objects
{
	public class PositioningHelper
	{
		public static void MoveObjectWithForceToTarget(Rigidbody body, Transform target, float moveSpeed, float rotateSpeed, Transform sourceOffset = null, float distanceFactor = 0.0f)
		{
			
			if (moveSpeed > 0.0f)
			{
				var direction = target.position - body.transform.position;
				if (sourceOffset != null)
				{
					direction = target.position - sourceOffset.position;
				}
				var distance = direction.magnitude;
				var adjustedMoveSpeed = moveSpeed * Time.fixedDeltaTime;
				var multiplierValue = distance * distanceFactor;
				// A positive factor strengthens the force with distance (0.5 at 4 m doubles it), a
				// negative one weakens it (-0.5 at 4 m halves it), and zero leaves it unchanged.
				if (distanceFactor > 0.0f)
				{
					adjustedMoveSpeed *= multiplierValue;
				}
				else if(distanceFactor < 0.0f)
				{
					adjustedMoveSpeed /= -multiplierValue;
				}
				
				body.AddForce(direction.normalized * adjustedMoveSpeed);
			}
			
			
			if (rotateSpeed > 0.0f)
			{
				var adjustedRotateSpeed = rotateSpeed * Time.fixedDeltaTime;
				// Rotation still needed to reach the target, in world axes.
				var rotationToTarget = target.rotation * Quaternion.Inverse(body.transform.rotation);
				if (sourceOffset != null)
				{
					rotationToTarget = target.rotation * Quaternion.Inverse(sourceOffset.transform.rotation);
				}
				var torque = ComputeTorque(rotationToTarget, body);
				body.AddTorque(torque * adjustedRotateSpeed);
			}
		}


		public static void PlaceObjectAtOffset(GameObject obj, Transform sourceOffset, Transform target)
		{
			obj.transform.eulerAngles = target.transform.eulerAngles;
			// Rotation is matched first, and the offset's relative rotation is then undone, so
			// sourceOffset ends up aligned with target before its new world position is read.
			var offsetRotation = Quaternion.Inverse(obj.transform.rotation) * sourceOffset.rotation;
			obj.transform.rotation = obj.transform.rotation * Quaternion.Inverse(offsetRotation);
			var deltaPosition = sourceOffset.position - obj.transform.position;
			obj.transform.position = target.transform.position - deltaPosition;
		}


		public static void MoveObjectToTarget(Rigidbody body, Transform sourceOffset, Transform target, float moveSpeed, float rotateSpeed)
		{

			//the rotation will be smoothly set via lerp
			if (rotateSpeed > 0.0f)
			{
				var adjustedRotateSpeed = rotateSpeed * Time.fixedDeltaTime;
				// The body keeps its rotation relative to sourceOffset; with rotateSpeed 5 and a
				// 0.02 s step, each call covers a tenth of the remaining rotation.
				var deltaThisToSource = Quaternion.Inverse(sourceOffset.rotation) * body.rotation;
				var newRotation = target.rotation * deltaThisToSource;
				var lerpRotation = Quaternion.Lerp(body.rotation, newRotation, adjustedRotateSpeed);

				body.MoveRotation(lerpRotation);
			}
			
			
			if (moveSpeed > 0.0f)
			{
			
				//the position will be moved with a certain move speed
				var deltaTargetPos = target.position - body.position;
				if (sourceOffset != null)
				{
					deltaTargetPos = target.position - sourceOffset.position;
				}
				var moveVector = deltaTargetPos.normalized * moveSpeed * Time.fixedDeltaTime;
				// The direction has unit length, so this skips every move when moveSpeed times
				// fixedDeltaTime is below 0.01, and also when the target is already reached.
				if (moveVector.magnitude < 0.01f)
				{
					return;
				}

				// If one step would overshoot, the body is placed exactly so that the offset, or
				// the body itself, sits on the target.
				if (moveVector.magnitude > deltaTargetPos.magnitude)
				{
					if (sourceOffset != null)
					{
						body.MovePosition(target.position + (body.position - sourceOffset.position));
					}
					else
					{
						body.MovePosition(target.position);
					}

					return;
				}

				body.MovePosition(body.position + moveVector);
			}
		}

		/// <summary>
		/// Converts the angle and axis into the angular velocity that would finish the rotation in
		/// one fixed step, subtracts the current angular velocity, and scales the result through
		/// the inertia tensor in its principal frame. For example, 90 degrees with a 0.02 s step
		/// asks for about 78.5 rad/s.
		/// </summary>
		private static Vector3 ComputeTorque(Quaternion rotationToTarget, Rigidbody body)
		{
			rotationToTarget.ToAngleAxis(out var theta, out var thetaAxes);
			thetaAxes.Normalize();

			var omega = thetaAxes * theta * Mathf.Deg2Rad / Time.fixedDeltaTime;
			omega -= body.angularVelocity;

			Vector3 torque;
			var localTorque = body.transform.InverseTransformDirection(omega);
			localTorque = Quaternion.Inverse(body.inertiaTensorRotation) * localTorque;
			localTorque.Scale(body.inertiaTensor);
			torque = body.inertiaTensorRotation * localTorque;

			return body.transform.TransformDirection(torque);
		}
	}
}
