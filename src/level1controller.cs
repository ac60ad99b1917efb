/*
 * Offers one button handler, goback, which loads the scene named "menu".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class level1controller : MonoBehaviour
{



    // Use this for initialization
    void Start()
    {

    }

    public void goback()
    {
        Application.LoadLevel("menu");
    }
}
