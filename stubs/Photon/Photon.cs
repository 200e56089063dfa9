// Stand-in for the Photon networking library: only its namespace, which the game imports and never uses.
namespace ExitGames.Client.Photon
{
	internal class NamespacePlaceholder { }
}
