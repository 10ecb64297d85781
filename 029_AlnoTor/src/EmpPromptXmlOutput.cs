using System;
using System.Data;
using System.IO;
using TelteBex;

namespace AlnoTor
{
    /// <summary>
    /// Persists the prompt table to one fixed XML file under the environment's EXTDATA folder.
    /// </summary>
    class EmpPromptXmlOutput : IEmpPromptOutput
    {
        private string m_OutputFile;
        private ILogWriter m_Debout;

        public EmpPromptXmlOutput(TelteBex.ILogWriter debout)
        {
            m_Debout = debout;
            m_OutputFile = Path.Combine(DeboutWriter.GetFenviviaEnvironmentPath(), @"EXTDATA\EmpPrompt.xml");
        }

        /// <summary>
        /// Save the prompts table as xml to file
        /// </summary>
        /// <param name="table"></param>
        public void Save(DataTable table)
        {
            try
            {
                // Writing the schema lets Load rebuild column types and the primary key that Find
                // relies on.
                table.WriteXml(m_OutputFile, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                // A failed save is only logged, so the in-memory table and the file can drift
                // apart.
                m_Debout.WriteException("SaveXml", e, "Save", 35);
            }
        }


        /// <summary>
        /// Re-load the prompts xml into a DataTable
        /// </summary>
        /// <param name="table"></param>
        public void Load(out DataTable table)
        {
            // don't catch exceptions out here, we want them to fall out!
            table = new DataTable();
            // A missing or unreadable file throws here so the caller can build a fresh table.
            table.ReadXml(m_OutputFile);
        }
    }
}
