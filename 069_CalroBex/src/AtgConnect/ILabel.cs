/*
 * Declares an internal read-only label record with ids, a name, usage, order, and lists of sales
 * categories and job codes.
 */
using System.Collections.Generic;

namespace AtgConnect
{
    interface ILabel
    {
        int Id { get; }
        long OwnerId { get; }
        long Usernumber { get; }
        string Name { get; }
        IList<int> SalesCategories { get; }
        IList<int> JobCodes { get; }
        int Usage { get; }
        int Order { get; }
        int Jobcode { get; }
        int Sales { get; }
    }
}
