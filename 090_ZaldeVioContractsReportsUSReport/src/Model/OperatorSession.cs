/*
 * One cashier session with id, login, logout and name; only the id is fixed after construction.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public struct OperatorSession
    {
        public OperatorSession(int cashierId, DateTime login, DateTime logout, string name)
        {
            CashierId = cashierId;
            Login = login;
            Logout = logout;
            Name = name;
        }

        public int CashierId { get; }

        /// <summary>
        /// As this is a struct, setting these on a copy leaves the stored value unchanged.
        /// </summary>
        public DateTime Login { get; set; }

        public DateTime Logout { get; set; }
        public string Name { get; set; }
    }
}
