/*
 * Describes a group of modifier choices, with limits such as Minimum, Maximum and Free, refill and
 * panel settings, and its ModifierItems list, and looks entries up within that list by id.
 */
using System;
using System.Collections.Generic;

namespace AtgConnect
{
    [Serializable]
    public class ModifierGroup
    {
        public int Id { get; set;  }
        public long OwnerId { get; set;  }
        public long Usernumber { get; set;  }
        public string ShortName { get; set;  }
        public string LongName { get; set;  }
        public int Minimum { get; set;  }
        public int Maximum { get; set;  }
        public int Free { get; set;  }
        public bool Flowreq { get; set;  }
        public int Substitute { get; set;  }
        public bool Noflowbar { get; set;  }
        public int Subindex { get; set;  }
        public bool Usemodpnl { get; set;  }
        public bool Keypad { get; set;  }
        public int Modpnl { get; set;  }
        public long Storeacc { get; set;  }
        public long Parentacc { get; set;  }
        public int QstsMode { get; set;  }
        public bool Refill { get; set;  }
        public string RefillIndicator { get; set;  }
        public int MaxRefills { get; set;  }
        public bool Exqfrmflow { get; set;  }
        public bool DefferedMod { get; set;  }
        public bool Toggle { get; set;  }
        public int ModPanelId { get; set;  }
        public bool IsExceptionMod { get; set;  }
        public IList<ModifierItem> ModifierItems { get; set; }

        /// <summary>
        /// Scans ModifierItems in order and returns the first entry whose ItemId equals the
        /// argument, or null when none matches; the list has no initializer, so it must be assigned
        /// before this is called.
        /// </summary>
        public ModifierItem FindModifierItem(int modifierItemId)
        {
            foreach (ModifierItem modifierItem in ModifierItems)
            {
                if (modifierItem.ItemId == modifierItemId)
                    return modifierItem;
            }
            return null;
        }

        public override string ToString()
        {
            // A null LongName is formatted as empty text by string.Format, so this does not throw
            // for an unnamed group.
            return string.Format("ModifierGroup Id={0}, LongName={1}", Id, LongName);
        }
    }
}
