/*
 * Event argument type that carries a single boolean to event handlers.
 */
using System;
using UnityEngine;


public class BoolEventArgs : EventArgs
{
    public bool myBool;

    public BoolEventArgs(bool myBool)
    {
        this.myBool = myBool;
    }
}
