// Stand-in for the FiveM server with its game clients: loads the resource and plays its players (see README).
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using CitizenFX.Core;

namespace FiveM;

public static class Program
{
    public static void Main()
    {
        var manifest = File.ReadAllText("fxmanifest.lua");
        Assembly Load(string side) => Assembly.LoadFrom(Path.GetFullPath(Regex.Match(manifest, side + @"_script '([^']+)'").Groups[1].Value));
        IEnumerable<BaseScript> Scripts(Assembly assembly) => assembly.GetTypes()
            .Where(type => type.IsSubclassOf(typeof(BaseScript))).Select(type => (BaseScript)Activator.CreateInstance(type));
        var client = Load("client");
        World.Players.Clear();
        World.ServerScripts.Clear();
        World.ServerScripts.AddRange(Scripts(Load("server")));

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ');
            var player = World.Players.Find(p => p.Name == words.ElementAtOrDefault(1));
            switch (words[0])
            {
                case "join":
                    player = new Player { Id = World.Players.Count + 1, Name = words[1] };
                    player.Position = words.Skip(2).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
                    World.Players.Add(player);
                    player.Scripts.AddRange(Scripts(client));
                    World.Raise(player, "onClientResourceStart", new object[] { Path.GetFileName(Directory.GetCurrentDirectory()) });
                    break;
                case "drive":
                    player.Vehicle = 1000 + player.Id;
                    player.Speed = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "ride":
                    var driver = World.Players.Find(p => p.Name == words[2]);
                    player.Vehicle = driver.Vehicle;
                    player.Position = driver.Position;
                    break;
                case "press":
                    player.PressedE = true;
                    break;
                case "tick":
                    // Runs the Tick methods only when a tick line comes, for one player after
                    // another and waiting on each task, whereas FiveM calls them every frame on
                    // each client.
                    foreach (var local in World.Players)
                    {
                        World.Local = local;
                        foreach (var script in local.Scripts)
                        {
                            foreach (var method in script.GetType().GetMethods().Where(m => m.IsDefined(typeof(TickAttribute))))
                            {
                                ((Task)method.Invoke(script, null)).Wait();
                            }
                        }
                        local.PressedE = false;
                    }
                    break;
            }
        }
    }
}
