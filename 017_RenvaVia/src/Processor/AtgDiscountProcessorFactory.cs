/*
 * Chooses the discount processor for this module and caches it. GetCurrentProcessor checks whether
 * the settings contain the key "RenvaVia.BRARETEC". If they do, it builds a
 * ZallenixBraretecDiscountProcessor from the Aloha entities and log writer passed to the
 * constructor, stores it, and returns that same instance on every later call. If no processor
 * could be built, it throws UndefinedProccessorException; nothing is cached, so the next call
 * checks the setting again.
 */
using System;
using SybeDorAlohaActivityReceiver;
using TelteBex;
using AtgConnect;
using RenvaVia.Processor.BRARETEC;

namespace RenvaVia.Processor
{
    /// <summary>
    /// Thrown by GetCurrentProcessor when no setting selects a processor. Its message is fixed.
    /// </summary>
    public class UndefinedProccessorException : Exception
    {
        #region Construction

        public UndefinedProccessorException() : base("No valid processor defined")
        {
        }

        #endregion
    }

    public class AtgDiscountProcessorFactory : SybeDorDiscountProcessorFactory
    {
        #region Data

        private readonly ILogWriter Debout;
        private readonly AtgSettings Settings;

        /// <summary>
        /// Stays null until GetCurrentProcessor first succeeds, and is never replaced after that.
        /// </summary>
        private SybeDorDiscountProcessor _currentProcessor;
        private readonly IAlohaEntities _alohaEntities;
        private readonly SybeDorAlohaActivityEvents _activityEvents;

        #endregion

        #region Construction

        public AtgDiscountProcessorFactory(ILogWriter debout, AtgSettings settings, IAlohaEntities alohaEntities)
        {
            Debout = debout.ProvidePrefixWriter("AtgDiscountProcessorFactory");
            Debout.WriteFunctionStart("AtgDiscountProcessorFactory(ctor)");
            Settings = settings;
            _alohaEntities = alohaEntities;
            Debout.WriteFunctionEnd("AtgDiscountProcessorFactory(ctor)");
        }

        #endregion
   
        #region Implementation

        /// <summary>
        /// Only the presence of the key counts, not its value. A lookup that throws is logged and
        /// treated as disabled (false).
        /// </summary>
        private bool ProcessorEnabled(string setting)
        {
            Debout.WriteFunctionStart("ProcessorEnabled", setting);

            var result = false;
            try
            {
                result = Settings.ContainsSettingKey(setting);
            }
            catch (Exception ex)
            {
                Debout.WriteException("ProcessorEnabled", ex, "ProcessorEnabled");
            }
            return Debout.WriteFunctionReturning("ProcessorEnabled", result);
        }

        public SybeDorDiscountProcessor GetCurrentProcessor()
        {
            if (_currentProcessor == null)
            {
                if (ProcessorEnabled("RenvaVia.BRARETEC"))
                {
                    Debout.Write("Creating BRARETEC Processor");
                    _currentProcessor = new ZallenixBraretecDiscountProcessor(_alohaEntities, Debout);
                }
                // A null here means no enabled setting matched, so the caller gets an exception
                // rather than a null processor.
                if (_currentProcessor == null)
                {
                    throw new UndefinedProccessorException();
                }
            }
            return _currentProcessor;
        }
        #endregion
    }
}
