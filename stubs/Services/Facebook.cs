// Stand-in for the Facebook SDK (Facebook.Unity): Init calls back at once; a share prints what
// would be posted and calls back with no error.
using System;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result);

	public interface IShareResult
	{
		string Error { get; }
	}

	public static class FB
	{
		public static void Init(InitDelegate onInitComplete) => onInitComplete?.Invoke();

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Console.WriteLine($"[facebook] share \"{contentTitle}\" \"{contentDescription}\" {contentURL} {photoURL}");
			callback?.Invoke(new ShareResult());
		}

		class ShareResult : IShareResult
		{
			public string Error => null;
		}
	}
}
