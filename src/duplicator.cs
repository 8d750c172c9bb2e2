/*
 * Rebuilds a point cloud from scan data fetched for the button chosen in the menu. The reply holds
 * rows separated by '|', and each row holds comma-separated integer distances. Each distance
 * places a dot, coloured by distance, along this object's forward axis, and the object turns
 * between readings and between rows. Lines join each dot to the dot before it and to nearby dots
 * of the previous row, whose positions YBefore keeps by column index.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Xml.Serialization;
using System;

public class duplicator : MonoBehaviour
{
    int current_value;
    int[] lineValues;
    public bool enableLines = true;
    public float offset = 0.1f;
    public int dy = 1;
    private Vector3[] YBefore;
    
    Vector3 XspawnBefore = new Vector3(0,0,0);
    Vector3 YspawnBefore = new Vector3(0, 0, 0);

    public int wallOfsset = 3;

    public Material materialPrefab;
    public SceneInfo sceneInfo;
    public string extractedText = "";
    /// <summary>
    /// Set after the first attempt, whether it succeeds or not, so FixedUpdate fetches and builds
    /// the cloud only once.
    /// </summary>
    public bool done = false;
    public GameObject dotPrefab;
    public GameObject LnPrefab;

    public int j;

    // Start is called before the first frame update
    void Start()
    {
        lineValues = new int[180];
        YBefore = new Vector3[180];

    }

    void FixedUpdate()
    {
        if (!done) {
            try
            {
                GETText();

                string[] subs = extractedText.Split('|');
                foreach (string x in subs)
                {
                    
                    string[] values = x.Split(',');
                    int i = -1;
                    foreach (String loc in values)
                    {
                        i += 1;
                        print(loc);
                        float distance = int.Parse(loc);
                        if (distance <2)
                        {
                            // Readings under 2, negatives included, count as 0 and place the dot
                            // at this object's own position.
                            distance = 0;
                        }
                        Vector3 spawnAt = transform.position + transform.forward * distance;
                        if (spawnAt.y < 0)
                        {
                            // Points below the ground plane are raised to y = 0, and draw later
                            // refuses to start lines from them.
                            spawnAt = new Vector3(spawnAt.x,0,spawnAt.z);
                        }
                        if (spawnAt != new Vector3(0, 0, 0))
                        {
                            GameObject dotPrefabInstance = Instantiate(dotPrefab, transform.position, transform.rotation);
                            dotPrefabInstance.transform.position = spawnAt;

                            Material material = Instantiate(materialPrefab);
                            material.color = GetRGB(distance);
                            dotPrefabInstance.GetComponent<Renderer>().material = material;

                            // For k from 0 to wallOfsset-1, the dot links to columns i+k and i-k
                            // of the previous row. Unset entries are the zero vector, which draw
                            // skips. With the default of 3, columns i-2 through i+2 are joined.
                            for (int k = 0; k < wallOfsset; k++)
                            {
                                
                                if (i+k < YBefore.Length)
                                {
                                    draw(spawnAt, YBefore[i + k], material,distance);
                                }
                                if (i-k > -1)
                                {
                                    draw(spawnAt, YBefore[i - k], material,distance);
                                }
                            }
                            draw(spawnAt, XspawnBefore, material, distance);

                            XspawnBefore = spawnAt;

                            YBefore[i] = spawnAt;
                        }
                        // Each reading tilts the object one degree about its local x axis, so
                        // reading i of a row lies i degrees from the row's start.
                        transform.Rotate(-1, 0, 0);
                    }
                    transform.Rotate(180, dy, 0);

                }
                
                done = true;

            }
            catch(Exception e) {
                print("ERROR: " + e);
                // Any parse or indexing failure ends the run instead of retrying on every physics
                // step. Dots placed before the failure stay in the scene.
                done = true;
            }



        }
    }

    /// <summary>
    /// Maps a distance onto a hue ramp in steps of 255: red to yellow, yellow to green, green to
    /// cyan, cyan to blue, then solid blue from 1020 up. For 300, red is 255 - 45 = 210 and green
    /// is 255, which gives (0.82, 1, 0).
    /// </summary>
    public static Color GetRGB(float value)
    {
        //#1
        float red = 0;
        float green = 0;
        float blue = 0;


        //#2
        if (value < 255)
        {
            red = 255;
            green = value;
        }

        //#3
        else if (value < 510)
        {
            red = 255 - (value - 255);
            green = 255;
        }

        //#4
        else if (value < 765)
        {
            green = 255;
            blue = value - 510;
        }

        //#5
        else if (value < 1020)
        {
            green = 255 - (value - 765);
            blue = 255;
        }

        //#6
        else blue = 255;
        //native unity converts 255 to 1 so this code was designed to covert the RGB values into unity values
        return new Color(red/255, green/255, blue/255);
    }
    void draw(Vector3 start, Vector3 dest, Material material,float distance)
    {
        // Both endpoints must be away from the origin, which filters out unset YBefore slots and
        // the initial XspawnBefore. The start must also sit above y = 0.1.
        if (start != new Vector3(0,0,0) && dest != new Vector3(0, 0, 0) && enableLines && start.y > 0.1)
        {
            GameObject LnPrefabInstance = Instantiate(LnPrefab, transform.position, transform.rotation);
            LineRenderer line = LnPrefabInstance.GetComponent<LineRenderer>();
            line.SetPosition(0, start);
            line.SetPosition(1, dest);
            line.material = material;
                line.SetWidth(0.5f, 0.5f);

        }

    }

    void GETText()
    {
        // The scan is chosen by the button number stored in sceneInfo, and the loop blocks until
        // the reply arrives.
        UnityWebRequest www = UnityWebRequest.Get("http://127.0.0.1:8080/RS/" + sceneInfo.buttonClicked);
        www.SendWebRequest();
        while (!www.isDone) ;
        if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError("Error: " + www.error);
        }
        else
        {
            extractedText = www.downloadHandler.text;
        }
        www.Dispose();
    }
}
