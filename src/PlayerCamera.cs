/*
 * Follows a target from behind, easing toward its yaw and its height plus an offset, with the
 * distance optionally eased toward NeedDistance.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public float NeedDistance;
    public float DistDamp;
    public bool IsSmoothDistance;
    public float RotateSmooth;
    /// <summary>
    /// Runs in LateUpdate, so it reads the target after the target has moved in Update this frame.
    /// </summary>
    void LateUpdate()
    {
        if (!target)
            return;

        //получаем углы обзора для исходной и цели вращения
        var wantedRotationAngle = target.eulerAngles.y;
        var wantedHeight = target.position.y + height;

        var currentRotationAngle = transform.eulerAngles.y;
        var currentHeight = transform.position.y;

        //текущий угол поворота
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        //интерполяция для высоты
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        if (IsSmoothDistance) {
            // This overwrites the distance field itself, so the eased value persists after
            // IsSmoothDistance is turned off.
            distance = Mathf.Lerp(distance, NeedDistance, Time.deltaTime * DistDamp);
        }

        //текущее вращение
        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        //устанавливаем камеру
        transform.position = target.position;
        // Only yaw is used, so the target's pitch and roll never tilt the offset; the height is
        // applied separately on the next line.
        transform.position -= currentRotation * Vector3.forward * distance;

        //задаем новую высоту камеры
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

    }
}
