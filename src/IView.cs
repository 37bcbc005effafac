/// <summary>
/// A view receives framework messages.
/// </summary>
public interface IView
{
    void OnMessage(IMessage message);
}
