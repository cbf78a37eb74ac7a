using UnityEngine;

public class ObliqueNear : MonoBehaviour 
{
	public Transform plane;

	//We use OnPreCull instead of OnWillRenderObject for accurate reflection
	//as it is called before any culling occurs and will change the culling
	public void OnPreCull() 
	{
		//Update the helper camera matrices 
		camera.ResetProjectionMatrix();
		Matrix4x4 proj = camera.projectionMatrix;
		Matrix4x4 worldToCamera = camera.worldToCameraMatrix;
		//and convert the reflection space plane to camera space
		Vector3 cameraSpacePos = worldToCamera.MultiplyPoint( plane.position );
		// Only plane.position is used; the normal is always world down, whatever the plane's
		// rotation.
		Vector3 cameraSpaceNormal = worldToCamera.MultiplyVector( -Vector3.up );
		cameraSpaceNormal.Normalize();
		//then convert that to a vector4 plane for CalculateObliqueMatrix
		Vector4 clipPlaneCameraSpace = cameraSpaceNormal;
		// Sets w so that dot(normal, point) + w is 0 at plane.position.
		clipPlaneCameraSpace.w = -Vector3.Dot(cameraSpaceNormal, cameraSpacePos);
		
		//Get the new calculated oblique matrix
		camera.projectionMatrix = CalculateObliqueMatrix( proj, clipPlaneCameraSpace );
	}

	/// <summary>
	/// Makes the near clip plane match clipPlane, so geometry on its negative side is cut. Each
	/// third-row entry becomes c minus the fourth-row entry.
	/// </summary>
	public Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
	{
		//Calculate the clip space corner point opposite the clipping plane
		Vector4 q = projection.inverse * new Vector4(
			Mathf.Sign(clipPlane.x), // sgn(plane.t)
			Mathf.Sign(clipPlane.y), // sgn(plane.b)
			1.0f,
			1.0f
			);

		//Calculate the scaled plane vector
		Vector4 c = clipPlane * (2.0F / (Vector4.Dot (clipPlane, q)));
	
		//Replace the third row of the projection matrix
		projection[2] = c.x - projection[3];
		projection[6] = c.y - projection[7];
		projection[10] = c.z - projection[11];
		projection[14] = c.w - projection[15];
	
		return projection;
	}
}
