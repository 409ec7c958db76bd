fx_version 'cerulean'
game 'gta5'

client_script 'dist/ImpromptuRace.Client.net.dll'
server_script 'dist/ImpromptuRace.Server.net.dll'
