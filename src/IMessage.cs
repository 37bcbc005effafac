/// <summary>
/// A framework message passed to views and commands.
/// </summary>
public interface IMessage
{
}
