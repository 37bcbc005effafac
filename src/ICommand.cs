/// <summary>
/// A command handles one framework message.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}
