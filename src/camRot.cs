/*
 * Mouse-look for a camera. Depending on axes it yaws with horizontal mouse motion, pitches with
 * vertical motion, or does both, and it accumulates pitch in rotationY clamped between minimumY
 * and maximumY.
 */
using UnityEngine;

public class camRot : MonoBehaviour
{
    public float rot;

    public float sensitivityX = 5F;
    public float sensitivityY = 5F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -90F;
    public float maximumY = 90F;
    [AddComponentMenu("Camera-Control/Mouse Look")]
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    float rotationY = 0F;


    void Start()
    {

    }

    void Update()
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            // Pitch is kept in its own field instead of being read back from the Euler angles, so
            // the clamp works on an unwrapped value. With a sensitivity of 5 and an axis reading
            // of 2, rotationY grows by 10 degrees.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }


}
