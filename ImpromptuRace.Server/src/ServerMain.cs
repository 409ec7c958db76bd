using System;
using CitizenFX.Core;

namespace ImpromptuRace.Server
{
	public class ServerMain : BaseScript
	{
		public ServerMain()
		{	
			// Relays a server event carrying two integer ids to the clients.
			EventHandlers["shnutshack"] += new Action<int, int>((ped, otherPlayer) =>
			{
				// No target player is passed, so every connected client receives both ids.
				TriggerClientEvent("RequestImpromptuRace", ped, otherPlayer);
			});
		}
	}
}
