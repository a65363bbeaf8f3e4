/*
 * Drives a networked menu: the w, s and a keys move a grey highlight over the menu's child Images
 * and open or close panels. The navigation panel, the music menu and the frecce object change on
 * every connected machine. Each action follows the same routing: the host calls a ClientRpc
 * directly, while a client calls the matching Command, which the server passes on to that
 * ClientRpc. Song changes in PlayNextSong happen only on the machine that calls it.
 */
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine;


public class EventListener : NetworkBehaviour{
    public int selectedButton;
    public Image[] buttonList;
    public GameObject menu;
    public GameObject cubeLight;
    private Object[] myMusic;
    public int selectedSong;
    public AudioSource[] songs;
    public GameObject musicMenu;
    private bool musicON;
    public GameObject navigationSearch;
    private bool navigationSearchIsEnabled;
    private bool frecceON;
public GameObject frecce;
    public Image frecceImg;


    private void Start()
    {
        // Every Image under menu becomes a button, in hierarchy order. Index 0 starts grey because
        // selectedButton defaults to 0.
        buttonList = menu.GetComponentsInChildren<Image>();

        buttonList[0].color = Color.grey;

        // selectedSong indexes into this array of AudioSources found under this object.
        songs = this.GetComponentsInChildren<AudioSource>(); //get songs
    }


    private void Update()
    {
        // The host runs the ClientRpc on every client including itself, while a client sends a
        // Command that the server passes on as the same ClientRpc, so every machine applies the
        // change.
        if (Input.GetKeyDown("w"))
        {
            if (isServer)
            {
                RpcMoveToNextButton();
            }
            else
            {
                CmdMoveToNextButton();
            }
        }
        else
        if (Input.GetKeyDown("s"))
        {
            if (isServer)
            {
                RpcMoveToPreviousButton();
            }
            else
            {
                CmdMoveToPreviousButton();
            }
        }
        // This is checked apart from the w/s chain, so an a press in the same frame still acts.
        // Only buttons 1 and 3 have an action.
        if (Input.GetKeyDown("a"))
        {
            if(selectedButton == 1)
            {
                if (isServer)
                {
                    RpcNavigationMenuPressed();
                }
                else
                {
                    CmdNavigationMenuPressed();
                }


            }
            if (selectedButton == 3)

            {
                // MusicMenuPressed does its own host or client routing.
                MusicMenuPressed();
            }
        }
    }
    [ClientRpc]
    void RpcMoveToNextButton()
    {
        buttonList[selectedButton].color = Color.black;
        // w moves toward lower indices and never goes below 1. For example, from 1 the index drops
        // to 0, fails the check, returns to 1 and is greyed again.
        selectedButton--;
        if(selectedButton<1)
        {
            selectedButton++;
            buttonList[selectedButton].color = Color.grey;
        }else
        buttonList[selectedButton].color = Color.grey;
    }
    [Command]
     void CmdMoveToNextButton()
{
    RpcMoveToNextButton();
}

    [ClientRpc]
    void RpcMoveToPreviousButton()
    {
        buttonList[selectedButton].color = Color.black;
        // s moves toward higher indices and stops at the last button. With 5 buttons, index 4
        // becomes 5, is pulled back to 4 and greyed again.
        selectedButton++;
        if(selectedButton>=buttonList.Length)
        {
            selectedButton--;
            buttonList[selectedButton].color = Color.grey;
        }else
        buttonList[selectedButton].color = Color.grey;
    }

        [Command]
    void CmdMoveToPreviousButton()
    {
        RpcMoveToPreviousButton();
    }

    /// <summary>
    /// This public entry point, callable for example from a UI button, uses the same routing as the
    /// a key.
    /// </summary>
    public void NavigationMenuPressed()
    {    
        if (isServer)
        {
            RpcNavigationMenuPressed();
        }
        else
        {
            CmdNavigationMenuPressed();
        }
    }


  [ClientRpc]
    public void RpcNavigationMenuPressed()
    {
        Debug.Log("navigation menu has been pressed in client");
        // The toggle reads this machine's own flag, so each receiver flips its own panel state.
        if (!navigationSearchIsEnabled)
        {
            navigationSearch.SetActive(true);
            navigationSearchIsEnabled = true;

        }
        else
        {
            navigationSearch.SetActive(false);
            navigationSearchIsEnabled = false;
        }
    }
    [Command]
    public void CmdNavigationMenuPressed()
    {
        Debug.Log("navigation menu has been pressed in server");
        RpcNavigationMenuPressed();
    }

    // music

    public void MusicMenuPressed()
    {



        // musicON is kept only on the instance that was pressed. Receivers get an explicit ON or
        // OFF call, so their menu follows the sender's state.
        if (!musicON)
        {
            musicON = true;

            if (isServer)
            {
                RpcMusicMenuPressedON();
            }
            else
            {
                CmdMusicMenuPressedON();
            }
        }
        else
        {
            musicON = false;

            if (isServer)
            {
                RpcMusicMenuPressedOFF();
            }
            else
            {
                CmdMusicMenuPressedOFF();
            }
        }


    }


    [ClientRpc]
    private void RpcMusicMenuPressedON()
    {
        musicMenu.SetActive(true);
    }


    [Command]
    private void CmdMusicMenuPressedON()
    {
        RpcMusicMenuPressedON();
    }



    [ClientRpc]
    private void RpcMusicMenuPressedOFF()
    {
        musicMenu.SetActive(false);
    }


    [Command]
    private void CmdMusicMenuPressedOFF()
    {
        RpcMusicMenuPressedOFF();
    }



    


    public void PlayNextSong()
    {
        Debug.Log("next song is played");
        // The current song is stopped before the index moves.
        songs[selectedSong].Stop();
        selectedSong++;
        // This clamps at the last song. With 3 songs, index 2 becomes 3, is set back to 2, and the
        // same song restarts.
        if (selectedSong >= songs.Length)
        {
            selectedSong--;
        }
        songs[selectedSong].Play();
    } 
    public void QuattroFrecce()
    {
        if (!frecceON)
        {
            
                frecceON = true;
                Debug.Log("frecce ON");
                // The button tint changes only locally. Only the frecce object's activation and
                // mute go over the network.
                frecceImg.color = Color.red;
                if (isServer)
                {
                    RpcQuattroFrecceON();
                }
                else
                {
                    CmdQuattroFrecceON();
                }
            
        }
        else
        if (frecceON)
        {
            
                Debug.Log("frecce OFF");
                frecceON = false;
                frecceImg.color = Color.white;
                if (isServer)
                {
                    RpcQuattroFrecceOFF();
                }
                else
                {
                    CmdQuattroFrecceOFF();
                }
            
        }
    }

    [ClientRpc]
    public void RpcQuattroFrecceON()
    {
        frecce.SetActive(true);
        // Unmuting on ON and muting on OFF make the frecce sound follow the object's visibility.
        frecce.GetComponent<AudioSource>().mute = false;
        Debug.Log("vero");
    }
    [Command]
    public void CmdQuattroFrecceON()
    {
        RpcQuattroFrecceON();
    }
    [ClientRpc]
    public void RpcQuattroFrecceOFF()
    {
        frecce.SetActive(false);
        frecce.GetComponent<AudioSource>().mute = true;
        Debug.Log("falso");
    }
    [Command]
    public void CmdQuattroFrecceOFF()
    {
        RpcQuattroFrecceOFF();
    }


}
