/*
 * Empty base class that lets Record.Data hold any view payload, such as Order or Payment.
 */
namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class Data
    {
    }
}
