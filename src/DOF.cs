using UnityEngine;

public class DOF : MonoBehaviour
{
    public RaycastHit Hit;
    public Transform Target;
    private Vector3 FromPoint;
    private Vector3 ToPoint;
    private Vector3 ToPointPublic;

    public float DistToChangeFocus = 1f;
    public float FocusChangeSpeed = 1.5f;
    public float Temp;

    public void Update() {
        // The ray starts 0.1 above the camera and reaches 150 units.
        Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), transform.forward, out Hit, 150);

        // Focus only retargets when the ray hits and the hit point moves more than
        // DistToChangeFocus. Small jitter would otherwise restart the blend every frame.
        if (Hit.collider && (Hit.point - ToPointPublic).magnitude > DistToChangeFocus) {
            FromPoint = Target.localPosition;
            ToPoint = transform.InverseTransformPoint(Hit.point);
            ToPointPublic = Hit.point;
            Temp = 0;
        }

        // At speed 1.5 a blend takes about 0.67 s. Clamping to 1 makes the last step land exactly
        // on ToPoint, and the blend then stops.
        if (Temp < 1) {
            Temp += Time.deltaTime * FocusChangeSpeed;
            if (Temp > 1)
                Temp = 1;
            Target.localPosition = Vector3.Slerp(FromPoint, ToPoint, Temp);
        }
    }
}
