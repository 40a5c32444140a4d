/*
 * Twitter consumer key and secret, held as const strings. Const values are copied into referencing
 * assemblies at compile time, so changing them requires rebuilding those callers.
 */
namespace OBVEVIO
{
	public static class SocialDefine
	{
		///@brief	TwitterConsumerKey
		public const string TWITTER_CONSUMER_KEY	= "YOUR_TWITTER_CONSUMER_KEY";
		///@brief	TwitterConsumerSecret
		public const string TWITTER_CONSUMER_SECRET	= "YOUR_TWITTER_CONSUMER_SECRET";
	}
}
