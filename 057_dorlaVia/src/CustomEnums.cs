/*
 * Defines integer-backed enums for user roles, transaction types with explicit codes that have
 * gaps, and log levels.
 */
namespace dorlaVia
{
    public enum UserType
    {
        Cashier = 1,
        Supervisor = 2,
        Technician = 3,
        Admin = 4,
    }

    public enum TransactionTypes
    {
        Receipt = 1,
        EArsiv = 19,
        EFatura = 20,
        ReceiptAfterRestaurantPayment = 96,
        RestaurantPayment = 97
    }

    public enum LogType
    {
        INFO = 1,
        ERROR = 2,
        DEBUG = 3,
    }
}
