/*
 * Callback signature that reports which action finished executing and whether it succeeded.
 */
using System;

namespace JaltaNex.Action
{
    public delegate void OnActionExecuted(ActionBase action,bool isSuccess);
    
}
