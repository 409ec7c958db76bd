/*
 * Each frame, reads the speed of the local player's vehicle and, once it reaches the mph
 * threshold, either offers the driver a race challenge against the nearest player or shows a
 * pending incoming challenge. The constructor's event handler sets recievedChallenge and
 * PlayerRecievedFrom when a request names this client. OnTick shows that request and clears both
 * fields ten seconds later. ped is captured once at resource start and reused by every tick.
 */
using System;
using System.Threading.Tasks;
using CitizenFX.Core;
using CitizenFX.Core.Native;
using static CitizenFX.Core.Native.API;

namespace ImpromptuRace.Client
{
    public class ClientMain : BaseScript
    {
        /// <summary>
        /// Shared help-text buffer, rebuilt before each prompt is drawn.
        /// </summary>
        public static string textEntry = "";

        public int ped;

        public bool sentChallenge;
        public bool recievedChallenge;

        /// <summary>
        /// Player id of the challenger; it is set together with recievedChallenge and reset with
        /// it, so it has a value while that flag is true.
        /// </summary>
        public int? PlayerRecievedFrom;

        public bool inRace;

        public bool ScriptStartedFully;

        /// <summary>
        /// Speed in mph that must be reached before any prompt appears; 20 mph is about 8.94 m/s of
        /// raw entity speed.
        /// </summary>
        public int threshold = 20;

        public ClientMain()
        {
            EventHandlers["onClientResourceStart"] += new Action<string>(resourceName => OnClientResourceStart());
            // Requests aimed at other players are ignored by comparing the target id with this
            // client's own player id.
            EventHandlers["RequestImpromptuRace"] += new Action<int, int>((requestingPlayer, PlayerRequested) =>
            {
                if (PlayerRequested == API.PlayerId())
                {

                    this.recievedChallenge = true;
                    this.PlayerRecievedFrom = requestingPlayer;
                }
            });
        }
        void OnClientResourceStart()
        {
            this.ped = API.GetPlayerPed(-1);
        }

        [Tick]
        public async Task OnTick()
        {
                var ve = API.GetVehiclePedIsIn(this.ped, false);
                var speed = API.GetEntitySpeed(ve); // Gather entity speed and set it to the variable "speed"
                var mph = speed * 2.236936; // Record current speed in miles per hour and set it to the variable "mph"

                // Example: a raw speed of 10 m/s becomes 22.37 mph, which passes the threshold of
                // 20.
                if (mph >= threshold) // If mph is equal to or above the threshold, then... 
                {
                    API.Wait(1);

                    // An outgoing challenge is offered only while no incoming request is pending
                    // and none has been sent.
                    if (!this.recievedChallenge)
                    {
                        if (!this.sentChallenge)
                        {
                            var ourvehicle = API.GetVehiclePedIsIn(this.ped, false);
                            if (ourvehicle != 0)
                            {
                                var drivingof = API.GetPedInVehicleSeat(ourvehicle, -1);
                                var nearestplayer = API.GetNearestPlayerToEntity(this.ped);
                                // Only the driver, in seat -1, may challenge, and only when a
                                // nearest player was found.
                                if (drivingof == this.ped && nearestplayer != -1)
                                {
                                    var loc = API.GetEntityCoords(this.ped, false);
                                    var loc2 = API.GetEntityCoords(API.GetPlayerPed(nearestplayer), false);
                                    // The prompt is drawn only when that player is within 20
                                    // units.
                                    if (API.Vdist(loc[0], loc[1], loc[2], loc2[0], loc2[1], loc2[2]) < 20f)
                                    {
                                        API.BeginTextCommandDisplayHelp("STRING");
                                        textEntry = "~w~Press ~y~E~w~ to challenge " + API.GetPlayerName(nearestplayer) + " to a race";
                                        API.AddTextComponentSubstringPlayerName(textEntry);
                                        API.EndTextCommandDisplayHelp(0, false, true, -1);
                                    }
                                    API.Wait(10);
                                    if (API.IsControlJustPressed(0, 86))
                                    {
                                        //Tell other player a race request is being sent...
                                        int us = API.PlayerId();
                                        int them = nearestplayer;
                                        // Sends both player ids to the server under this event
                                        // name.
                                        TriggerServerEvent("shnutshack", us, them);
                                    }
                                }
                            }
                        }

                    }
                    if (this.recievedChallenge)
                    {
                        API.BeginTextCommandDisplayHelp("STRING");
                        textEntry = "You have recieved an impromptu race request from: " + API.GetPlayerName(this.PlayerRecievedFrom.Value) + " ~w~Press ~y~E~w~ to accept the race";

                        API.AddTextComponentSubstringPlayerName(textEntry);
                        API.EndTextCommandDisplayHelp(0, false, true, -1);
                        // Keeps the prompt branch suspended for ten seconds, then drops the
                        // request so a new one can be received.
                        await Delay(10000);
                        this.recievedChallenge = false;
                        this.PlayerRecievedFrom = null;

                    }
                }
        }
    }
}
