namespace TelmeRix.Data {
using System.Linq;

using TelteBex;

// Callback message to the service from the display board along with term number. 
public abstract class DisplayBoardMessageDto {
    /// <summary>
    /// Terminal that sent the message.
    /// </summary>
    public int TermId { get; set; }

    /// <summary>
    /// Check the message applies to.
    /// </summary>
    public int CheckId { get; set; }
}


// Callback message to the service including price totals.
public abstract class DisplayBoardTaxTotalMessageDto : DisplayBoardMessageDto {
    /// <summary>
    /// Totals are kept as strings, passed through as formatted text.
    /// </summary>
    public string Subtotal { get; set; }

    public string Tax { get; set; }

    public string Total { get; set; }
}

// New check message.                           
public class StartOrderDto : DisplayBoardMessageDto {
    public override string ToString() {
        return string.Format("Term {0}: Start check {1}", TermId, CheckId);
    }
}

// Finish check message.                           
public class FinishOrderDto : DisplayBoardTaxTotalMessageDto {
    public override string ToString() {
        return string.Format("Term {0}: Finish check {1}", TermId, CheckId);
    }
}

// Cancel check message.                           
public class CancelOrderDto : DisplayBoardMessageDto {
    public override string ToString() {
        return string.Format("Term {0}: Cancel check {1}", TermId, CheckId);
    }
}

// Delete item message.                          
public class DeleteItemDto : DisplayBoardTaxTotalMessageDto {
    /// <summary>
    /// Entry removed from the check.
    /// </summary>
    public DisplayBoardEntryDto Entry { get; set; }
    public override string ToString() {
        return string.Format("Term {0}, Check {1}: Delete {2}", TermId, CheckId, Entry);
    }
}

// Add item message                          
public class AddItemDto : DisplayBoardTaxTotalMessageDto {
    /// <summary>
    /// Entry added to the check.
    /// </summary>
    public DisplayBoardEntryDto Entry { get; set; }
    public override string ToString() {
        return string.Format("Term {0}, Check {1}: Add {2}", TermId, CheckId, Entry);
    }
}

// Update item message.                           
public class UpdateItemDto : DisplayBoardTaxTotalMessageDto {
    // Original version of entry for which changes must be computed.
    public DisplayBoardEntryDto OriginalEntry { get; set; }
    // Updated version of entry for which changes must be computed.
    public DisplayBoardEntryDto ChangedEntry { get; set; }
    /// <summary>
    /// Both versions are logged so the change can be traced.
    /// </summary>
    public override string ToString() {
        return string.Format("Term {0}, Check {1}: Change {2} to {3}",
            TermId, CheckId, OriginalEntry, ChangedEntry);
    }
}

/// <summary>
/// Moves a terminal's orders to another board, either for the current order or permanently.
/// </summary>
public class RerouteDisplayBoardDto : DisplayBoardMessageDto {
    /// <summary>
    /// Target board id.
    /// </summary>
    public int DisplayBoardId { get; set; }
    /// <summary>
    /// When false, the reroute is permanent.
    /// </summary>
    public bool CurrentOrderOnly { get; set; }
    public override string ToString() {
        return string.Format("Term {0}: {1} reroute to {2}", TermId,
            CurrentOrderOnly ? "Current order only" : "Permanent",
            DisplayBoardId);
    }
}
}
