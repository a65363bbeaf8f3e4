/*
 * Turns the manager and canvas objects on for clients and off on the server, once, when the
 * behaviour starts.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : NetworkBehaviour {

    public GameObject manager;
    public GameObject canvas;

    // Use this for initialization
    void Start ()
    {
        if (isServer)
        {
            manager.SetActive(false);
            canvas.SetActive(false);
        }
        else
        {
            manager.SetActive(true);
            canvas.SetActive(true);
        }
	}
}
