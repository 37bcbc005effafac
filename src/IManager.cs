/// <summary>
/// Marks a class as a manager kept by AppFacade.
/// </summary>
public interface IManager
{
}
