/*
 * Finds the objects tagged DOT, keeps up to ten of them near this object's position, and draws a
 * straight LineRenderer segment from here to each one. Objects created after the first 0.1 s of
 * play destroy themselves after dissaperAfter seconds.
 */
using UnityEngine;

public class Liner : MonoBehaviour
{
    GameObject[] AllObjects;
    GameObject[] NearestOBJ;


    /// <summary>
    /// Every slot starts at a large sentinel, so any real distance can claim the first slot it
    /// reaches.
    /// </summary>
    float[] nearestDistance = new float[10] {999999, 999999, 999999, 999999, 999999, 999999, 999999, 999999, 999999, 999999 };

    public float dissaperAfter = 5f;

    // Start is called before the first frame update
    float distance;

    void Start()
    {
        NearestOBJ = new GameObject[10];

        if (Time.time > 0.1f)
        {
            Invoke("dest", dissaperAfter);
        }


    }

    void dest()
    {
        Destroy(gameObject);
    }

    void mesure()
    {
        AllObjects = GameObject.FindGameObjectsWithTag("DOT");
        for (int i = 0; i < AllObjects.Length; i++)
        {
            distance = Vector3.Distance(transform.position, AllObjects[i].transform.position);

            for (int j = 0; j < nearestDistance.Length; j++)
            {
                // Each distance replaces the first slot it does not exceed, and the other slots do
                // not shift: with all slots at 999999, distances 5, 3 and 7 leave slot 0 at 3 and
                // slot 1 at 7.
                if (distance <= nearestDistance[j])
                {
                    nearestDistance[j] = distance;
                    NearestOBJ[j] = AllObjects[i];
                    break;
                }
            }

        }

        Gizmos.color = Color.blue;
        for (int i = 0; i < NearestOBJ.Length; i++)
        {
            line(NearestOBJ[i]);
        }

    }

    void line(GameObject dest)
    {
        if (dest.transform.position != new Vector3(0, 0, 0) && transform.position != new Vector3(0, 0, 0))
        {
            LineRenderer line = new GameObject().AddComponent<LineRenderer>();
            line.SetPosition(0, transform.position);
            line.SetPosition(1, dest.transform.position);
        }
    }
}
