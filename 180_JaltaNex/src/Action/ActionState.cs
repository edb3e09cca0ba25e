/*
 * Enumerates an action's lifecycle: before execution, then after a successful or failed run.
 */
using System;

namespace JaltaNex.Action
{
    enum ActionState
    {
        POST_EXECUTE_SUCCESS,POST_EXECUTE_FAIL,PRE_EXECUTE
    }
}
