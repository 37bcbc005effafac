/*
 * Base command whose Execute does nothing; a subclass can override it.
 */
using UnityEngine;

public class ControllerCommand : ICommand
{
    public virtual void Execute(IMessage message)
    {

    }
}
