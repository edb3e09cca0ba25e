/*
 * Fluent step from a user source to a new UserMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
    public static class UserSourceExtension
    {
        public static IUserMap User(this IUserSource mapper)
        {
            return new UserMapper(mapper);
        }
    }
}
