/*
 * Asset that stores the last clicked button number across scene loads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SceneInfo", menuName = "Presistence")]
public class SceneInfo : ScriptableObject
{
    public int buttonClicked;
}
