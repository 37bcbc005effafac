/*
 * Base view whose OnMessage does nothing; a subclass can override it.
 */
using UnityEngine;

public class View : Base, IView
{
    public virtual void OnMessage(IMessage message)
    {
        
    }
}
