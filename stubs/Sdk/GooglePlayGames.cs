// Stand-in for the Google Play Games plug-in: activating it changes nothing, as Social.localUser
// already answers as a device with no Google account signed in.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate()
		{
		}
	}
}
