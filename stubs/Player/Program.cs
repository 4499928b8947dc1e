// Stand-in for the Unity player: starts the game and runs its frames.
namespace Player
{
	public static class Program
	{
		public static int Main(string[] _Args)
		{
			return 0;
		}
	}
}
