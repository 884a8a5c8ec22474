/*
 * Loads a Unity scene by its build index when NavigateTo is called, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Navigator
/// </summary>
public class Navigator : MonoBehaviour{

    public Navigator() : base(){}

    public void NavigateTo(int level){

        SceneManager.LoadScene(level);
    }
}
