/*
 * Holds four loaders of FenviviaDepotConnection, for terminals, table definitions, taxes and
 * surcharges, each a GenericLoader given its three names. Each loader can build its dictionary in
 * two ways. LoadWithFenviviaDepot reads one data-store enumeration row by row through the
 * GetLongVal, GetStringVal, GetBoolVal and GetDoubleVal readers. Convert maps one DTO from the
 * other source. Both paths set the same fields, so a field added to one has to be added to the
 * other. SurchargeLoader loads the taxes itself when it is built, and each surcharge links to a
 * Tax from that load.
 */
using System.Collections.Generic;
using AlohaFOHLib;

namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        /// <summary>
        /// Enumeration numbers handed to GetEnum, each picking the data-store collection that one
        /// loader reads.
        /// </summary>
        private const int ENUM_TAXES = 35;
        private const int ENUM_SURCHARGES = 52;
        private const int ENUM_TABLE_DEFINITIONS = 520;
        private const int ENUM_TERMINALS = 780;

        /// <summary>
        /// Loads the terminals of the store. A terminal names its parent when it runs under another
        /// one, and its queue when it serves one.
        /// </summary>
        private class TerminalLoader : GenericLoader<Aloha.TerminalCollectionDto, Aloha.TerminalDto, Terminal>
        {
            public TerminalLoader()
                : base("Terminals", "Terminal", "Terminals")
            {
            }

            /// <summary>
            /// Each row is passed to CatchDuplicates with its id before the next row is read.
            /// Thread.Sleep(0) gives up the rest of the time slice to other ready threads between
            /// rows, so a long table does not hold the processor.
            /// </summary>
            protected override IDictionary<int, Terminal> LoadWithFenviviaDepot()
            {
                var terminals = new Dictionary<int, Terminal>();
                foreach (FenviviaObject obj in AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_TERMINALS))
                {
                    var terminal = new Terminal
                    {
                        Id = GetLongVal(obj, "ID"),
                        Name = GetStringVal(obj, "NAME"),
                        IsServerTerminal = GetBoolVal(obj, "SERVER"),
                        IsExternalTerminal = GetBoolVal(obj, "EXTERNAL"),
                        IsMelbeviaInterfaceTerminal = GetBoolVal(obj, "INTERFACE"),
                        ParentTerminalId = GetLongVal(obj, "PARENT"),
                        QueueId = GetLongVal(obj, "QUEUE")
                    };
                    CatchDuplicates(terminals, terminal, terminal.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return terminals;
            }

            /// <summary>
            /// Same fields as the data-store path; the DTO's IsInterfaceTerminal feeds
            /// IsMelbeviaInterfaceTerminal, and the DTO ids are cast to int.
            /// </summary>
            protected override Terminal Convert(Aloha.TerminalDto terminalDto)
            {
                return new Terminal
                {
                    Id = (int)terminalDto.Id,
                    Name = terminalDto.Name,
                    IsServerTerminal = terminalDto.IsServerTerminal,
                    IsExternalTerminal = terminalDto.IsExternalTerminal,
                    IsMelbeviaInterfaceTerminal = terminalDto.IsInterfaceTerminal,
                    ParentTerminalId = (int)terminalDto.ParentTerminalId,
                    QueueId = (int)terminalDto.QueueId
                };
            }
        }

        /// <summary>Loads the table definitions: the tables of the floor, by number and name.</summary>
        private class TableDefinitionLoader : GenericLoader<Aloha.TableDefinitionCollectionDto, Aloha.TableDefinitionDto, TableDefinition>
        {
            public TableDefinitionLoader()
                : base("TableDefinitions", "TableDefinition", "TableDefinitions")
            {
            }

            /// <summary>
            /// Same row-by-row pattern as the terminals: CatchDuplicates per row, then a yield.
            /// </summary>
            protected override IDictionary<int, TableDefinition> LoadWithFenviviaDepot()
            {
                var tables = new Dictionary<int, TableDefinition>();
                foreach (FenviviaObject obj in AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_TABLE_DEFINITIONS))
                {
                    var table = new TableDefinition
                    {
                        Id = GetLongVal(obj, "ID"),
                        Name = GetStringVal(obj, "NAME"),
                        LookupName = GetStringVal(obj, "LOOKUPNAME"),
                        Description = GetStringVal(obj, "DESCRIPTION"),
                        IsUsed = GetBoolVal(obj, "INUSE")
                    };
                    CatchDuplicates(tables, table, table.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return tables;
            }

            protected override TableDefinition Convert(Aloha.TableDefinitionDto tableDto)
            {
                return new TableDefinition
                {
                    Id = (int)tableDto.Id,
                    Name = tableDto.Name,
                    LookupName = tableDto.LookupName,
                    Description = tableDto.Description,
                    IsUsed = tableDto.IsUsed
                };
            }
        }

        /// <summary>Loads the taxes with their rates.</summary>
        private class TaxLoader : GenericLoader<Aloha.TaxCollectionDto, Aloha.TaxDto, Tax>
        {
            public TaxLoader()
                : base("Taxes", "Tax", "Taxes")
            {
            }

            /// <summary>
            /// The rate is read as a double; it is copied as stored, with no scaling here.
            /// </summary>
            protected override IDictionary<int, Tax> LoadWithFenviviaDepot()
            {
                var taxes = new Dictionary<int, Tax>();
                foreach (FenviviaObject obj in AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_TAXES))
                {
                    var tax = new Tax
                    {
                        Id = GetLongVal(obj, "ID"),
                        Name = GetStringVal(obj, "NAME"),
                        Rate = GetDoubleVal(obj, "RATE")
                    };
                    CatchDuplicates(taxes, tax, tax.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return taxes;
            }

            protected override Tax Convert(Aloha.TaxDto taxDto)
            {
                return new Tax { Id = (int)taxDto.Id, Name = taxDto.Name, Rate = taxDto.Rate };
            }
        }

        /// <summary>
        /// Loads the surcharges: a flat amount or a percentage, with the tax they are charged under
        /// looked up among the loaded taxes.
        /// </summary>
        private class SurchargeLoader : GenericLoader<Aloha.SurchargeCollectionDto, Aloha.SurchargeDto, Surcharge>
        {
            /// <summary>
            /// Filled once in the constructor; both load paths of this loader resolve tax ids
            /// against it.
            /// </summary>
            private readonly IDictionary<int, Tax> _taxes;

            public SurchargeLoader()
                : base("Surcharges", "Surcharge", "Surcharges")
            {
                // The taxes load when the SurchargeLoader is built, not when it loads. A tax added
                // to the store after that is not found, and its surcharges get a null Tax.
                _taxes = new TaxLoader().Load();
            }

            /// <summary>
            /// Returns null for an unknown tax id, so a surcharge's Tax can be null and its users
            /// must allow for that.
            /// </summary>
            private Tax FindTax(int taxId)
            {
                return HelperFunctions.FindTaxById(taxId, _taxes);
            }

            protected override IDictionary<int, Surcharge> LoadWithFenviviaDepot()
            {
                var surcharges = new Dictionary<int, Surcharge>();
                foreach (FenviviaObject obj in AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_SURCHARGES))
                {
                    // The PERCENT flag only picks the calculation type. Amount is stored the same
                    // way either way, holding a flat amount or a percentage depending on that
                    // type.
                    var surcharge = new Surcharge
                    {
                        Id = GetLongVal(obj, "ID"),
                        Name = GetStringVal(obj, "NAME"),
                        Amount = GetDoubleVal(obj, "AMOUNT"),
                        CalculationType = GetBoolVal(obj, "PERCENT")
                            ? Surcharge.SurchargeCalculationType.Percentage
                            : Surcharge.SurchargeCalculationType.Flat,
                        Tax = FindTax(GetLongVal(obj, "TAX_ID"))
                    };
                    CatchDuplicates(surcharges, surcharge, surcharge.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return surcharges;
            }

            /// <summary>
            /// Mirrors the data-store path: IsPercentage picks the type, and TaxId is cast to int
            /// before the tax look-up.
            /// </summary>
            protected override Surcharge Convert(Aloha.SurchargeDto surchargeDto)
            {
                return new Surcharge
                {
                    Id = (int)surchargeDto.Id,
                    Name = surchargeDto.Name,
                    Amount = surchargeDto.Amount,
                    CalculationType = surchargeDto.IsPercentage
                        ? Surcharge.SurchargeCalculationType.Percentage
                        : Surcharge.SurchargeCalculationType.Flat,
                    Tax = FindTax((int)surchargeDto.TaxId)
                };
            }
        }
    }
}
