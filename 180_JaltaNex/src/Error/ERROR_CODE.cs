/*
 * Error codes for failing to create an action or a dependent action, failing while executing one,
 * and a generic error.
 */
namespace JaltaNex.Error
{
    public enum ERROR_CODE
    {
        CANNOT_CREATE_ACTION,
        ERROR,
        CANNOT_CREATE_DEPENDENT_ACTION,
        ERROR_ON_EXECUTE_ACTION


    }
}
