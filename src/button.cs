using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Waypoint marker; clicking one records its index in the shared SceneInfo asset and loads scene 1,
/// where the scan for that index is fetched.
/// </summary>
public class button : MonoBehaviour
{
    public SceneInfo sceneInfo;
    public int buttonNum;
    // Start is called before the first frame update
    void Start()
    {
        // The template keeps its name and index 0; clones are named with their index by the route
        // builder.
        if(name != "buttonPrefab")
        {
            // Throws if the name is not an integer.
            buttonNum = int.Parse(name);
            name = "buttonPrefab(Clone)";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        
        // Index 0 never loads the scan scene, so the template is inert.
        if (buttonNum != 0)
        {
            sceneInfo.buttonClicked = buttonNum;
            SceneManager.LoadScene(1);

        }
    }
}
