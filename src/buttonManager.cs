/*
 * Downloads a route script from a local server and walks it like a turtle. Tokens are separated by
 * '|' and each is a letter followed by an integer: F and B move this object along its right axis
 * and draw a line for the move, R and L turn it about the z axis, and S places a numbered button
 * at the current spot. GETText must finish before parsing starts, and it blocks until the reply
 * has filled routLines.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Xml.Serialization;
using System;

public class buttonManager : MonoBehaviour
{

     public string routLines = "";
    public GameObject buttonPrefab;
    public Material BtnMaterial;
    public GameObject linePrefab;
    public Material LnMaterial;
    int placedButton;
    public SceneInfo sceneInfo;

    
    void Start()
    {
        GETText();


        string[] subs = routLines.Split('|');
        for(int i =0;i<subs.Length; i++)
        {
            if(subs[i].StartsWith("F"))
            {                
                // Substring(1) drops the letter, so "F10" moves 10 units; forward is the negative
                // right axis and backward is the positive one.
                GoForward(int.Parse(subs[i].Substring(1)));
            }
            else if (subs[i].StartsWith("B"))
            {
                GoBackward(int.Parse(subs[i].Substring(1)));
            }
            else if (subs[i].StartsWith("R"))
            {
                TurnRight(int.Parse(subs[i].Substring(1)));
            }
            else if (subs[i].StartsWith("L"))
            {
                TurnLeft(int.Parse(subs[i].Substring(1)));
            }
            else if(subs[i].StartsWith("S"))
            {
                // Buttons are named 1, 2, 3 in route order. button.cs parses that name into its
                // buttonNum, which later selects the scan to load.
                placedButton += 1;
                GameObject buttonPrefabInstance = Instantiate(buttonPrefab, transform.position, transform.rotation);
                buttonPrefabInstance.GetComponent<Renderer>().material = BtnMaterial;
                buttonPrefabInstance.name = placedButton.ToString();
            }
            else
            {
                print(subs[i]);
            }
        } 

        
    }

    void GoForward(int distance)
    {
        Vector3 dest = transform.position - transform.right * distance;
        draw(transform.position, dest);
        transform.position = dest;
    }

    void GoBackward(int distance)
    {
        Vector3 dest = transform.position + transform.right * distance;
        draw(transform.position, dest);
        transform.position = dest;
    }

    void TurnRight(int degrees)
    {
        transform.Rotate(Vector3.forward,-degrees);
    }

    void TurnLeft(int degrees)
    {
        transform.Rotate(Vector3.forward, degrees);
    }
    void GETText()
    {
        UnityWebRequest www = UnityWebRequest.Get("http://127.0.0.1:8080/RR");
        // The loop spins on the main thread until the request ends. On an error, routLines keeps
        // its previous value.
        www.SendWebRequest();
        while (!www.isDone) ;
            if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError("Error: " + www.error);
            }
            else
            {
                routLines = www.downloadHandler.text;
            }
        www.Dispose();
    }
    void draw(Vector3 start, Vector3 dest)
    {
        // Any segment that starts or ends at the world origin is skipped.
        if (dest != new Vector3(0,0,0) && start != new Vector3(0, 0, 0))
        {
            GameObject LnPrefabInstance = Instantiate(linePrefab, transform.position, transform.rotation);
            LineRenderer line = LnPrefabInstance.AddComponent<LineRenderer>();
            line.material = LnMaterial;
            line.SetPosition(0, start);
            line.SetPosition(1, dest);
        }
    }
}
