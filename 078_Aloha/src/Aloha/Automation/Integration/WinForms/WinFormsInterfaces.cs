/*
 * Marks forms as modal-aware and ties activities to an originating product that is serialized with
 * key 6.
 */
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.WinForms {
	public interface IModalAware {
		bool IsModal { get; }
	}

    public interface IProductSpecificActivity {
        [SerializedWithKey(6)]
        Module OriginatingProduct { get; set; }
    }
}
