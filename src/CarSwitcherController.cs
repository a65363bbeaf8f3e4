/*
 * Leaves the car object active on the server and hides it on clients, decided once at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CarSwitcherController : NetworkBehaviour {

    public GameObject car;

    void Start()
    {
        if (isServer)
        {
            car.SetActive(true);
        }
        else
        {
            car.SetActive(false);
        }
    }

}
