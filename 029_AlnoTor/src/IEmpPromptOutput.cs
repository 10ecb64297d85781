/*
 * Persistence contract that the service uses to save and reload its prompt table, with Load
 * handing the table back through an out parameter.
 */
using System.Data;
namespace AlnoTor
{
    public interface IEmpPromptOutput
    {
        void Save(DataTable table);
        void Load(out DataTable table);
    }
}
