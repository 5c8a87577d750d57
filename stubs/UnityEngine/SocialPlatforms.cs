// Stand-in for UnityEngine.SocialPlatforms: only the namespace and the player interfaces (nothing in src calls them).
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
	}
}
