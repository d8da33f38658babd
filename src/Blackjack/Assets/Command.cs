/*
 * Base command whose Excute, unless overridden, does nothing and returns true.
 */
using UnityEngine;

public class Command
{    
    public virtual bool Excute()
    {
        return true;
    }    
}
