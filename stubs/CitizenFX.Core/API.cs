// Stand-in for FiveM's natives (CitizenFX.Core.Native.API): only those the ImpromptuRace scripts call.
using System;
using System.Linq;
using System.Threading;

namespace CitizenFX.Core.Native
{
    public static class API
    {
        private static string helpText;

        // Where a native takes a player, -1 is the local player; entities never take -1.
        private static Player PlayerOf(int player) => player == -1 ? World.Local : World.Find(player);

        public static int GetPlayerPed(int player) => PlayerOf(player).Id;

        public static int PlayerId() => World.Local.Id;

        public static string GetPlayerName(int player) => PlayerOf(player).Name;

        public static int GetVehiclePedIsIn(int ped, bool lastVehicle) => World.Find(ped)?.Vehicle ?? 0;

        /// <summary>
        /// Ignores the seat and any occupancy, unlike FiveM, which returns the ped in that seat.
        /// </summary>
        public static int GetPedInVehicleSeat(int vehicle, int seat) => vehicle - 1000;

        public static float GetEntitySpeed(int entity) => World.Find(entity - 1000)?.Speed ?? 0;

        public static float[] GetEntityCoords(int entity, bool alive) => World.Find(entity)?.Position ?? new float[3];

        public static float Vdist(float x1, float y1, float z1, float x2, float y2, float z2) =>
            (float)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) + (z1 - z2) * (z1 - z2));

        public static int GetNearestPlayerToEntity(int entity)
        {
            var position = GetEntityCoords(entity, false);
            var nearest = World.Players.Where(player => player.Id != entity)
                .OrderBy(player => Vdist(position[0], position[1], position[2], player.Position[0], player.Position[1], player.Position[2]))
                .FirstOrDefault();
            return nearest?.Id ?? -1;
        }

        public static bool IsControlJustPressed(int padIndex, int control) => control == 86 && World.Local.PressedE;

        public static void Wait(int ms) => Thread.Sleep(ms);

        public static void BeginTextCommandDisplayHelp(string inputType)
        {
        }

        public static void AddTextComponentSubstringPlayerName(string text) => helpText = text;

        /// <summary>
        /// Prints a line instead of drawing the help box on screen as FiveM does, ignoring all four
        /// arguments.
        /// </summary>
        public static void EndTextCommandDisplayHelp(int p0, bool loop, bool beep, int shape) => Console.WriteLine(World.Local.Name + ": " + helpText);
    }
}
