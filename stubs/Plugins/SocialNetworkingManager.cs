// Stand-in for the social-networking (Facebook sign-in) plug-in. Sign-in is a service that is not
// here: enabling Facebook ends at once as a cancelled sign-in, with no user id.
namespace OBVEVIO
{
	public class SocialNetworkingManager
	{
		public static SocialNetworkingManager Instance { get; } = new SocialNetworkingManager();

		public bool IsErrorFacebook { get; private set; }
		public bool IsLoginFacebook { get { return false; } }
		public string facebookUserId { get { return null; } }

		public void EnableFacebook() { IsErrorFacebook = true; }
	}
}
