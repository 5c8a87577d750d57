/// <summary>
/// Components that need a call once every object of the scene has run Start. PostEventManager
/// finds them with GetComponents and calls PostStart.
/// </summary>
public interface IPostEvents
{
	void PostStart();
}
