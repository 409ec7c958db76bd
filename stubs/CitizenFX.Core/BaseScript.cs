// Stand-in for FiveM's CitizenFX.Core (client and server in one): only what the ImpromptuRace scripts call.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CitizenFX.Core
{
    // One number is at once the player's index, its server id and its ped. Its own car's handle is 1000 and
    // that number; the owner drives it at Speed.
    public class Player
    {
        public int Id;
        public string Name;
        public float[] Position;
        public int Vehicle;
        public float Speed;
        public bool PressedE;
        public List<BaseScript> Scripts = new List<BaseScript>();
    }

    public static class World
    {
        public static List<Player> Players = new List<Player>();
        public static List<BaseScript> ServerScripts = new List<BaseScript>();
        // The player whose client code is running; null while the server's scripts run.
        public static Player Local;

        public static Player Find(int id) => Players.Find(player => player.Id == id);

        public static void Raise(Player player, string eventName, object[] args)
        {
            var caller = Local;
            Local = player;
            foreach (var script in player == null ? ServerScripts : player.Scripts)
            {
                script.EventHandlers[eventName].Handler?.DynamicInvoke(args);
            }
            Local = caller;
        }
    }

    public class EventHandlerEntry
    {
        public Delegate Handler;

        public static EventHandlerEntry operator +(EventHandlerEntry entry, Delegate handler) =>
            new EventHandlerEntry { Handler = Delegate.Combine(entry.Handler, handler) };
    }

    public class EventHandlerDictionary : Dictionary<string, EventHandlerEntry>
    {
        public new EventHandlerEntry this[string eventName]
        {
            get => TryGetValue(eventName, out var entry) ? entry : new EventHandlerEntry();
            set => base[eventName] = value;
        }
    }

    public class TickAttribute : Attribute
    {
    }

    public abstract class BaseScript
    {
        public EventHandlerDictionary EventHandlers { get; } = new EventHandlerDictionary();

        public static Task Delay(int msecs) => Task.Delay(msecs);

        public static void TriggerServerEvent(string eventName, params object[] args) => World.Raise(null, eventName, args);

        public static void TriggerClientEvent(string eventName, params object[] args)
        {
            foreach (var player in World.Players)
            {
                World.Raise(player, eventName, args);
            }
        }
    }
}
