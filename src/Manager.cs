/*
 * Empty Start and Update hooks on Base, with IManager added.
 */
using UnityEngine;

public class Manager : Base, IManager
{
    void Start()
    {

    }

    void Update()
    {

    }
}
