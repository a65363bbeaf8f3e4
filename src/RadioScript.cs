/*
 * Starts, switches and restarts an external player process on a fixed list of seven stream
 * entries, keeping the choice in step across a Unity networked session. Each public action checks
 * isServer: the server calls the matching ClientRpc so every client runs it, while any other
 * instance calls the matching Command so the server instance runs it. Each Rpc or Cmd body refills
 * or blanks the list, kills the player if it is still running, moves the index and launches the
 * player with the entry at that index. The process handle, index and list are per-instance state
 * shared by all these bodies.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;

public class RadioScript : NetworkBehaviour {

    /// <summary>
    /// Player launched by the last action on this instance; it stays null until the first action,
    /// and that null is how every body tells a first launch from a switch.
    /// </summary>
    Process process;
    /// <summary>
    /// Index into songs; next and previous keep it within 0 to 6, and the first launch sets it to 0
    /// whatever it held.
    /// </summary>
    public int i;

    /// <summary>
    /// Filled inside each action body, not here, so entries blanked by the pause bodies come back
    /// on the next play, next or previous call.
    /// </summary>
    string[] songs = new string[7];

    /// <summary>
    /// Path of the external player that every action starts with the station's stream.
    /// </summary>
    public string playerPath = "D:/jdoe/programs/vlc/vlc.exe";

    void Start () {
    }

    /// <summary>
    /// On a host isServer is true, so the Rpc runs on every client including the host; on a plain
    /// client the Command runs the player on the server instance.
    /// </summary>
    public void playRadio (){
        if (isServer){
            RpcPlayRadio();
        }
        else{
            CmdPlayRadio();
        }
    }

    [ClientRpc]
    public void RpcPlayRadio (){
        songs[0] = "http://radiodeejay-lh.akamaihd.net/i/RadioDeejay_Live_1@189857/master.m3u8";
        songs[1] = "http://radiom2o-lh.akamaihd.net/i/RadioM2o_Live_1@42518/master.m3u8";
        songs[2] = "http://icestreaming.rai.it/3.mp3";
        songs[3] = "http://ice07.fluidstream.net:8080/KissKiss.mp3";
        songs[4] = "http://edge.radiomontecarlo.net/RMC.mp3";
        songs[5] = "http://icestreaming.rai.it/5.mp3";
        songs[6] = "http://radiocapital-lh.akamaihd.net/i/RadioCapital_Live_1@196312/master.m3u8";

        // A player already closed reports HasExited, so Kill is skipped; a live one is killed
        // before the replacement starts.
        if (process != null){
            if (!process.HasExited)
                process.Kill();

            process = Process.Start(playerPath, songs[i]);
        }
        else{
            // First launch on this instance always uses entry 0.
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    /// <summary>
    /// Runs only on the server instance and does not call the Rpc, so other clients are not told to
    /// play.
    /// </summary>
    [Command]
    public void CmdPlayRadio (){
        songs[0] = "http://radiodeejay-lh.akamaihd.net/i/RadioDeejay_Live_1@189857/master.m3u8";
        songs[1] = "http://radiom2o-lh.akamaihd.net/i/RadioM2o_Live_1@42518/master.m3u8";
        songs[2] = "http://icestreaming.rai.it/3.mp3";
        songs[3] = "http://ice07.fluidstream.net:8080/KissKiss.mp3";
        songs[4] = "http://edge.radiomontecarlo.net/RMC.mp3";
        songs[5] = "http://icestreaming.rai.it/5.mp3";
        songs[6] = "http://radiocapital-lh.akamaihd.net/i/RadioCapital_Live_1@196312/master.m3u8";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            process = Process.Start(playerPath, songs[i]);
        }
        else{
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    public void nextRadio (){
        if (isServer){
            RpcNextRadio();
        }
        else{
            CmdNextRadio();
        }
    }

    [ClientRpc]
    public void RpcNextRadio (){
        songs[0] = "http://radiodeejay-lh.akamaihd.net/i/RadioDeejay_Live_1@189857/master.m3u8";
        songs[1] = "http://radiom2o-lh.akamaihd.net/i/RadioM2o_Live_1@42518/master.m3u8";
        songs[2] = "http://icestreaming.rai.it/3.mp3";
        songs[3] = "http://ice07.fluidstream.net:8080/KissKiss.mp3";
        songs[4] = "http://edge.radiomontecarlo.net/RMC.mp3";
        songs[5] = "http://icestreaming.rai.it/5.mp3";
        songs[6] = "http://radiocapital-lh.akamaihd.net/i/RadioCapital_Live_1@196312/master.m3u8";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            // Clamps rather than wraps: with i at 6 this gives 7, which fails the length check and
            // is stepped back to 6, so the last entry restarts.
            i++;

            if (i >= songs.Length){
                i = i - 1;
            }
            process = Process.Start(playerPath, songs[i]);
        }
        else{
            // Before any player exists, next does not advance: it starts entry 0, and a second
            // call reaches entry 1.
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    [Command]
    public void CmdNextRadio (){
        songs[0] = "http://radiodeejay-lh.akamaihd.net/i/RadioDeejay_Live_1@189857/master.m3u8";
        songs[1] = "http://radiom2o-lh.akamaihd.net/i/RadioM2o_Live_1@42518/master.m3u8";
        songs[2] = "http://icestreaming.rai.it/3.mp3";
        songs[3] = "http://ice07.fluidstream.net:8080/KissKiss.mp3";
        songs[4] = "http://edge.radiomontecarlo.net/RMC.mp3";
        songs[5] = "http://icestreaming.rai.it/5.mp3";
        songs[6] = "http://radiocapital-lh.akamaihd.net/i/RadioCapital_Live_1@196312/master.m3u8";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            i++;

            if (i >= songs.Length){
                i = i - 1;
            }
            process = Process.Start(playerPath, songs[i]);
        }
        else{
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    public void previousRadio (){
        if (isServer){
            RpcPreviousRadio();
        }
        else{
            CmdPreviousRadio();
        }
    }

    [ClientRpc]
    public void RpcPreviousRadio (){
        songs[0] = "http://radiodeejay-lh.akamaihd.net/i/RadioDeejay_Live_1@189857/master.m3u8";
        songs[1] = "http://radiom2o-lh.akamaihd.net/i/RadioM2o_Live_1@42518/master.m3u8";
        songs[2] = "http://icestreaming.rai.it/3.mp3";
        songs[3] = "http://ice07.fluidstream.net:8080/KissKiss.mp3";
        songs[4] = "http://edge.radiomontecarlo.net/RMC.mp3";
        songs[5] = "http://icestreaming.rai.it/5.mp3";
        songs[6] = "http://radiocapital-lh.akamaihd.net/i/RadioCapital_Live_1@196312/master.m3u8";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            i--;

            // Clamps at the start: with i at 0 this gives -1, raised back to 0, so the first entry
            // restarts.
            if (i < 0){
                i = i + 1;
            }
            process = Process.Start(playerPath, songs[i]);
        }
        else{
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    [Command]
    public void CmdPreviousRadio (){
        songs[0] = "http://radiodeejay-lh.akamaihd.net/i/RadioDeejay_Live_1@189857/master.m3u8";
        songs[1] = "http://radiom2o-lh.akamaihd.net/i/RadioM2o_Live_1@42518/master.m3u8";
        songs[2] = "http://icestreaming.rai.it/3.mp3";
        songs[3] = "http://ice07.fluidstream.net:8080/KissKiss.mp3";
        songs[4] = "http://edge.radiomontecarlo.net/RMC.mp3";
        songs[5] = "http://icestreaming.rai.it/5.mp3";
        songs[6] = "http://radiocapital-lh.akamaihd.net/i/RadioCapital_Live_1@196312/master.m3u8";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            i--;

            if (i < 0){
                i = i + 1;
            }
            process = Process.Start(playerPath, songs[i]);
        }
        else{
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    public void pauseRadio (){
        if (isServer){
            RpcPauseRadio();
        }
        else{
            CmdPauseRadio();
        }
    }

    [ClientRpc]
    public void RpcPauseRadio (){
        // Blanks every entry; they stay blank until another action body refills the list.
        songs[0] = "";
        songs[1] = "";
        songs[2] = "";
        songs[3] = "";
        songs[4] = "";
        songs[5] = "";
        songs[6] = "";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            // Kills the live player and starts a new one with the blanked entry at the current
            // index, leaving i unchanged.
            process = Process.Start(playerPath, songs[i]);
        }
        else{
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }

    /// <summary>
    /// Private, unlike the other Cmd methods, but pauseRadio in this class still calls it.
    /// </summary>
    [Command]
    void CmdPauseRadio (){
        songs[0] = "";
        songs[1] = "";
        songs[2] = "";
        songs[3] = "";
        songs[4] = "";
        songs[5] = "";
        songs[6] = "";

        if (process != null){
            if (!process.HasExited)
                process.Kill();

            process = Process.Start(playerPath, songs[i]);
        }
        else{
            i = 0;
            process = Process.Start(playerPath, songs[i]);
        }
    }
}
