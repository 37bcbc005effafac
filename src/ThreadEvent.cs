/*
 * Carries a key and a list of untyped parameters; the list starts empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

//************************************************************************
/// <summary>
/// 线程事件类
/// </summary>
public class ThreadEvent
{
    public string Key;
    public List<object> evParams = new List<object>();
}
