/*
 * Holds a notification name and one untyped parameter, both set by the constructor.
 */
using UnityEngine;

public class NotiData
{
    public NotiData(string name, object param)
    {
        evName = name;
        evParam = param;
    }
    public string evName;       //通知名称
    public object evParam;      //通知函数参数
}
