/*
 * Controls a Rigidbody viewer, and space reloads scene 0 in both modes. In 3D mode the mouse
 * steers the view, and W, A, S and D push along the view's forward and right axes. In 2D mode
 * there is no mouse look, and W and S push along the up axis instead. Releasing any movement key
 * zeroes the whole velocity, so motion stops even while another key is still held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class cameraScript : MonoBehaviour
{
    [AddComponentMenu("Camera-Control/Mouse Look")]
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public bool ThreeDimention = true;
    public float sensitivityX = 5F;
    public float sensitivityY = 5F;

    public float minimumX = -360F;
    public float maximumX = 360F;
    public Rigidbody rb;
    public float minimumY = -180F;
    public float maximumY = 180F;
    public float speed = 5f;

    float rotationY = 0F;

    void Start()
    {
        // rb is overwritten here, so anything assigned in the inspector is replaced by this
        // object's own Rigidbody.
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (ThreeDimention)
        {
        if (Input.GetKeyDown("space"))
        {
            SceneManager.LoadScene(0);
        }
        if (axes == RotationAxes.MouseXAndY)
        {
            //this stats the flight cortrols and camera rotation 
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            // The pitch range here is ±180 degrees, so the view can tilt past vertical.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if(axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
       

        //#1

        if (Input.GetKeyDown("w"))
        {
            // GetKeyDown is true only on the frame the key goes down, so each press applies force
            // once in the default Force mode. Holding the key adds nothing more, and the body
            // keeps coasting on the velocity it gained.
            rb.AddForce(transform.forward * speed);
        }

        if (Input.GetKeyDown("a"))
        {
            rb.AddForce(transform.right * -speed);
        }

        if (Input.GetKeyDown("s"))
        {
            rb.AddForce(transform.forward * -speed);
        }

        if (Input.GetKeyDown("d"))
        {
            rb.AddForce(transform.right * speed);
        }

        //#2 this code makes sure the velocity resets after no button is no longer being pressed, the idea is keep the velocity would stop immedietly when a button wasnt being pressed 

        if (Input.GetKeyUp("w"))
        {
            // Velocity is set to zero rather than reduced by this key's share, so releasing W also
            // stops drift started by A or D.
            rb.velocity = new Vector3(0, 0, 0);
        }

        if (Input.GetKeyUp("a"))
        {
            rb.velocity = new Vector3(0, 0, 0);
        }

        if (Input.GetKeyUp("s"))
        {
            rb.velocity = new Vector3(0, 0, 0);
        }

        if (Input.GetKeyUp("d"))
        {
            rb.velocity = new Vector3(0, 0, 0);
        }

        }
        else
        {
            if (Input.GetKeyDown("space"))
            {
                SceneManager.LoadScene(0);
            }

            if (Input.GetKeyDown("w"))
            {
                // In this mode the up axis takes the place of forward, so movement stays in the
                // plane spanned by up and right.
                rb.AddForce(transform.up * speed);
            }

            if (Input.GetKeyDown("a"))
            {
                rb.AddForce(transform.right * -speed);
            }

            if (Input.GetKeyDown("s"))
            {
                rb.AddForce(transform.up * -speed);
            }

            if (Input.GetKeyDown("d"))
            {
                rb.AddForce(transform.right * speed);
            }

            if (Input.GetKeyUp("w"))
            {
                rb.velocity = new Vector3(0, 0, 0);
            }

            if (Input.GetKeyUp("a"))
            {
                rb.velocity = new Vector3(0, 0, 0);
            }

            if (Input.GetKeyUp("s"))
            {
                rb.velocity = new Vector3(0, 0, 0);
            }

            if (Input.GetKeyUp("d"))
            {
                rb.velocity = new Vector3(0, 0, 0);
            }
        }
    }


}
