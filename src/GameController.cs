/*
 * Splits roles at startup: the server shows the car and hides manager and canvas, while each
 * client does the reverse.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GameController : NetworkBehaviour
{
    public GameObject car;
    public GameObject manager;
    public GameObject canvas;



    private void Start()
    {
        if (isServer)
        {
            car.SetActive(true);
            manager.SetActive(false);
            canvas.SetActive(false);
        }else
        {
            car.SetActive(false);
            manager.SetActive(true);
            canvas.SetActive(true);
        }



    }
}
